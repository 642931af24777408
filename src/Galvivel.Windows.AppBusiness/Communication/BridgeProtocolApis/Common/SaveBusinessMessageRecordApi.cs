/*
 * Handles saveBusinessMessageRecord, the protocol the H5 page uses to report script errors and
 * business messages, by parsing the record from the request JSON and returning a default
 * ApiResult.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Communication.Inputs.Broker;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Common
{
    /// <summary>
    /// H5 报错、Vue、js 执行 Business 协议
    /// </summary>
    [BridgeProtocolApi("saveBusinessMessageRecord")]
    public class SaveBusinessMessageRecordApi : IBridgeProtocol<object>
    {
        /// <summary>
        /// 执行方法
        /// </summary>
        /// <param name="input">协议数据</param>
        /// <param name="context">上下文</param>
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            BridgeProtocol<BusinessMessageRecord> _args = ConvertUtil.DeserializeJsonToObject<BridgeProtocol<BusinessMessageRecord>>(context.JsonString);
            // The reply is built without fields, so it carries neither a payload nor a message
            // back to the page.
            return new ApiResult<object>();
        }
    }
}
