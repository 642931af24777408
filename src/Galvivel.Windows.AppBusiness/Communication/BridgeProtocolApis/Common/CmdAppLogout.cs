/*
 * Raises the application logout event with true and returns a blank result; with no subscriber to
 * AppLogout, the call does nothing.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Common
{
    [BridgeProtocolApi("cmdAppLogout")]
    public class CmdAppLogout : IBridgeProtocol<object>
    {
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            AppEvent.AppLogout?.Invoke(true);
            return new ApiResult<object>();
        }
    }
}
