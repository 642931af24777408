/*
 * Raises the application restart event and returns a blank result; with no subscriber to
 * AppRestart, nothing happens.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Common
{
    [BridgeProtocolApi("cmdReOpenApp")]
    public class CmdReOpenApp : IBridgeProtocol<object>
    {
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            AppEvent.AppRestart?.Invoke();
            return new ApiResult<object>();
        }
    }
}
