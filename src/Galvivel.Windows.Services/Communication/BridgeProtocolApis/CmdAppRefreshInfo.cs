/*
 * Handles the cmdAppRefreshInfo bridge command by re-reading the raw JSON as a typed request. When
 * args.Data.type is any non-empty string, it raises EventHelper.RefreshPortrait for its
 * subscribers. The type value is not otherwise used, and an empty ApiResult is returned either
 * way.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Communication.Inputs.Common;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.Models.Event;

namespace Galvivel.Windows.Services.Communication.BridgeProtocolApis
{
    [BridgeProtocolApi("cmdAppRefreshInfo")]
    public class CmdAppRefreshInfo : IBridgeProtocol<object>
    {
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            var request = ConvertUtil.DeserializeJsonToObject<BridgeProtocol<AppRefreshInfoInput>>(context.JsonString);
            var type = request?.args?.Data?.type;
            if (!string.IsNullOrEmpty(type))
            {
                EventHelper.RefreshPortrait?.Invoke();
            }
            return new ApiResult<object>();
        }
    }
}
