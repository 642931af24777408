/*
 * Logs the H5 page's load-finished notice at debug level with a millisecond timestamp and the
 * parsed request, then returns an empty ApiResult.
 */
using System;

using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Communication.Inputs.Common;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;

using Newtonsoft.Json;

using NLog;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Common
{
    [BridgeProtocolApi("h5NoticePageStateChange")]
    public class WebNoticePageStateChangeApi : IBridgeProtocol<object>
    {
        /// <summary>
        /// This class keeps its own NLog logger, named after the class.
        /// </summary>
        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            BridgeProtocol<H5NoticePageStateChangeInput> _args = ConvertUtil.DeserializeJsonToObject<BridgeProtocol<H5NoticePageStateChangeInput>>(context.JsonString);
            // Nothing is logged when parsing yields null.
            if (_args != null)
            {
                // The local time is formatted to milliseconds and followed by the whole request
                // re-serialized as JSON.
                _logger.Debug("*****加载时间*****首页加载结束：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "，" + JsonConvert.SerializeObject(_args));
            }
            return new ApiResult<object> { };
        }
    }
}
