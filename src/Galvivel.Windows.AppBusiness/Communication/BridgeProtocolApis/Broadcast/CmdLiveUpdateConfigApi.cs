/*
 * Applies an updated live configuration sent by the page by handing the parsed
 * LiveUpdateConfigSetting to EventHelper.UpdateConfigSetting, then returns an empty payload.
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
    /// 更新直播配置
    /// </summary>
    [BridgeProtocolApi("cmdLiveUpdateConfig")]
    public class CmdLiveUpdateConfigApi : IBridgeProtocol<object>
    {
        /// <summary>
        /// 更新直播配置
        /// </summary>
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            // Parses the full request JSON from context to reach the typed args.Data.
            BridgeProtocol<LiveUpdateConfigSetting> _args = ConvertUtil.DeserializeJsonToObject<BridgeProtocol<LiveUpdateConfigSetting>>(context.JsonString);
            // If no handler is subscribed, the update goes nowhere and the caller still receives
            // the same empty reply.
            EventHelper.UpdateConfigSetting?.Invoke(_args.args.Data);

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
