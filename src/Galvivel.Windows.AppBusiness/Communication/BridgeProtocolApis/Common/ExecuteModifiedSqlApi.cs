/*
 * Handles the executeModifiedSQL bridge call: the request JSON is parsed into an H5ExecuteSql
 * payload and an empty ApiResult is returned, with no SQL run here.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Communication.Inputs.Broker;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Common
{
    [BridgeProtocolApi("executeModifiedSQL")]
    public class ExecuteModifiedSqlApi : IBridgeProtocol<object>
    {
        /// <summary>
        /// 执行操作
        /// </summary>
        /// <param name="input"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            var inputObject = context.JsonString.DeserializeJsonToObject<BridgeProtocol<H5ExecuteSql>>();
            // The returned object is built with an empty initializer, so every property keeps its
            // constructor default.
            return new ApiResult<object>
            {
            };
        }
    }
}
