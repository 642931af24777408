/*
 * Saves a key-value cache entry from the page through DbService once the entry and its key are
 * checked.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.Service.Database;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Common
{
    [BridgeProtocolApi("setCache")]
    public class SetCacheApi : IBridgeProtocol<object>
    {
        /// <summary>
        /// 执行方法
        /// </summary>
        /// <param name="input">协议数据</param>
        /// <param name="context">上下文</param>
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            string errmsg = string.Empty;
            BridgeProtocol<KeyValueCacheModel> _args = ConvertUtil.DeserializeJsonToObject<BridgeProtocol<KeyValueCacheModel>>(context.JsonString);
            // Null data and an empty key give the same message, so the reply cannot tell them
            // apart.
            if (_args.args.Data == null)
            {
                errmsg = "缓存参数不能为空";
            }
            else if (string.IsNullOrEmpty(_args.args.Data.key))
            {
                errmsg = "缓存参数不能为空";
            }

            if (string.IsNullOrEmpty(errmsg))
            {
                KeyValueCacheModel kvCache = _args.args.Data;
                // value and remain are passed on as sent, with no checks of their own.
                DbService.GetInstance().SaveCache(kvCache.key, kvCache.value, kvCache.remain);
            }

            // Flag mirrors the checks: a null key yields Flag false with the message, and a valid
            // key yields Flag true with an empty message.
            return new ApiResult<object> { Flag = string.IsNullOrEmpty(errmsg), Message = errmsg };
        }
    }
}
