/*
 * Stores a behavior report sent by the page through DbService, parsing it from the request JSON as
 * a BehaviorInput.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.Models.Database;
using Galvivel.Windows.Service.Database;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Common
{
    [BridgeProtocolApi("reportBehavior")]
    public class ReportBehaviorApi : IBridgeProtocol<object>
    {
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            BridgeProtocol<BehaviorInput> _args = ConvertUtil.DeserializeJsonToObject<BridgeProtocol<BehaviorInput>>(context.JsonString);

            DbService.GetInstance().SaveBehaviorReport(_args.args.Data);
            // The reply is a default ApiResult with no ServiceResult payload. Any exception from
            // parsing or saving is not caught here.
            return new ApiResult<object>();
        }
    }
}
