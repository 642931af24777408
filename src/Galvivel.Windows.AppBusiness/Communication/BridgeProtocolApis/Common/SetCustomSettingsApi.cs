/*
 * Persists the page's custom settings through DbService, catching and logging any failure so the
 * page always gets an empty ApiResult back.
 */
using System;

using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Communication.Inputs.Common;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.Service.Database;

using NLog;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Common
{
    /// <summary>
    /// 自定义设置api
    /// </summary>
    [BridgeProtocolApi("cmdSetCustomSettings")]
    public class SetCustomSettingsApi : IBridgeProtocol<object>
    {
        /// <summary>
        /// 执行方法
        /// </summary>
        /// <param name="input">协议数据</param>
        /// <param name="context">上下文</param>
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            try
            {
                BridgeProtocol<CustomSettingsInput> _args = ConvertUtil.DeserializeJsonToObject<BridgeProtocol<CustomSettingsInput>>(context.JsonString);
                // Data?. passes null to SaveCustomSettings when args carries no Data, instead of
                // throwing here.
                DbService.GetInstance().SaveCustomSettings(_args.args.Data?.customSettings);

                return new ApiResult<object>();
            }
            catch (Exception ex)
            {
                // The error is written to the logger with its message and stack trace. The reply
                // is the same as on success, so the page cannot detect a failed save.
                logger.Error(ex.Message + ex.StackTrace);
                return new ApiResult<object>();
            }
        }
    }
}
