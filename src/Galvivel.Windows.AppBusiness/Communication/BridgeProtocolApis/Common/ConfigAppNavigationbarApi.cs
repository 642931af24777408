/*
 * Handles the configAppNavigationbar bridge call by parsing the request JSON into a generic
 * BridgeProtocol and then returning a default ApiResult without using the parsed value.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using System;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Common
{
    [BridgeProtocolApi("configAppNavigationbar")]
    public class ConfigAppNavigationbarApi : IBridgeProtocol<object>
    {
        /// <summary>
        /// 执行
        /// </summary>
        /// <param name="input"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            try
            {
                var inputObject = context.JsonString.DeserializeJsonToObject<BridgeProtocol<object>>();
                // 强行终止Api设置--云会诊、未来门诊H5定制化处理大概率不存在，所以不实现了
                return new ApiResult<object>();
            }
            catch (Exception ex)
            {
                // A parse failure is logged with its stack trace and still yields the same default
                // result, so the caller cannot tell the two outcomes apart.
                LogUtil.Error($"{ex.Message}{ex.StackTrace}");
                return new ApiResult<object>();
            }
        }
    }
}
