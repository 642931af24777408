/*
 * Turns ID card reading off by setting IsEnableIdReader on the shared AppBaseConfig to false, then
 * returns a blank result; IDCardReaderOpenApi sets the same flag back to true.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Hardware
{
    [BridgeProtocolApi("cmdIDCardReaderClose")]
    public class IDCardReaderCloseApi : IBridgeProtocol<object>
    {
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            AppBaseConfig.Instance.IsEnableIdReader = false;

            return new ApiResult<object>
            {
            };
        }
    }
}
