/*
 * Parses the request JSON as a generic bridge protocol and returns a blank result; what the
 * request contains does not change the reply.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using System;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Common
{
    [BridgeProtocolApi("cmdAppToggleHeader")]
    public class CmdAppToggleHeaderApi : IBridgeProtocol<object>
    {
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            try
            {
                var model = ConvertUtil.DeserializeJsonToObject<BridgeProtocol<object>>(context.JsonString);
                return new ApiResult<object>();
            }
            catch (Exception ex)
            {
                // A parse failure is logged with its stack trace and answered with the same blank
                // result as success.
                NLogHelper.Error(ex.Message + ex.StackTrace);
                return new ApiResult<object>();
            }
        }
    }
}
