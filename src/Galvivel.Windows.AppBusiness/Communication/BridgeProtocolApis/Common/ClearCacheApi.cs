/*
 * Reads a list of cache keys from the request JSON and asks the database service to clear the H5
 * cache entries for those keys. It replies with a result whose inner data is an empty object.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.Service.Database;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Common
{
    [BridgeProtocolApi("clearCache")]
    public class ClearCacheApi : IBridgeProtocol<object>
    {
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            var model = ConvertUtil.DeserializeJsonToObject<BridgeProtocol<QueryCacheByKeysModel>>(context.JsonString);

            // The keys are read straight from args.Data, so the request must carry both args and
            // Data.
            DbService.GetInstance().ClearH5Cache(model.args.Data.keys);
            var result = new ApiResult<object>()
            {
                ServiceResult = new WebApiResult<object>
                {
                    InnerData = new object()
                }
            };
            return result;
        }
    }
}
