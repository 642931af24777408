/*
 * Forwards CDN live publishing settings from the page to EventHelper.OpenCDNPublishing and replies
 * with an empty payload.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.Models.Broadcast;
using Galvivel.Windows.Models.Event;


namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Broadcast
{
    /// <summary>
    /// CDN直播设置
    /// </summary>
    [BridgeProtocolApi("cmdOpenCDNPublishing")]
    public class CmdOpenCDNPublishingApi : IBridgeProtocol<object>
    {
        /// <summary>
        /// CDN直播设置
        /// </summary>
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            // The request JSON in context is parsed as BridgeProtocol<OpenCDNPublishingSetting>,
            // so the settings sit in args.Data.
            var _args = ConvertUtil.DeserializeJsonToObject<BridgeProtocol<OpenCDNPublishingSetting>>(context.JsonString);

            // The null-conditional call skips delivery when no handler is attached, and the caller
            // cannot tell from the reply whether the settings were applied.
            EventHelper.OpenCDNPublishing?.Invoke(_args.args.Data);

            return new ApiResult<object>()
            {
                ServiceResult = new WebApiResult<object>()
                {
                    InnerData = new { }
                }
            };
        }
    }
}
