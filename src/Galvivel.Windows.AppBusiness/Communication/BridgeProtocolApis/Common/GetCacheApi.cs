/*
 * Answers getCache by reading the requested keys from the request JSON and returning the
 * key-to-value dictionary that the local DbService cache query produces.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.Service.Database;
using System.Collections.Generic;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Common
{
    /// <summary>
    /// 查询缓存
    /// </summary>
    [BridgeProtocolApi("getCache")]
    public class GetCacheApi : IBridgeProtocol<Dictionary<string, object>>
    {

        /// <summary>
        /// 执行
        /// </summary>
        /// <param name="input">桥接协议</param>
        /// <param name="context">上下文</param>
        /// <returns></returns>
        public override ApiResult<Dictionary<string, object>> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            var inputObject = context.JsonString.DeserializeJsonToObject<BridgeProtocol<QueryCacheByKeysModel>>();
            // The request must carry args.Data, since inputObject, args and Data are dereferenced
            // directly; the keys go to QueryCache unchanged, so empty or unknown keys are handled
            // by that service.
            var data = DbService.GetInstance().QueryCache(inputObject.args.Data.keys);
            return new ApiResult<Dictionary<string, object>>
            {
                ServiceResult = new WebApiResult<Dictionary<string, object>>
                {
                    InnerData = data
                }
            };


        }
    }
}
