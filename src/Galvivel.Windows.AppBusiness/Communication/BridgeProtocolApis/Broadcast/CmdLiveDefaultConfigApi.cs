/*
 * Returns the current live broadcast configuration, obtained from the handler on
 * EventHelper.GetLiveDefaultConfig, as the reply payload.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Models.Broadcast;
using Galvivel.Windows.Models.Event;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Broadcast
{
    /// <summary>
    /// 当前直播配置
    /// </summary>
    [BridgeProtocolApi("cmdLiveDefaultConfig")]
    public class CmdLiveDefaultConfigApi : IBridgeProtocol<object>
    {
        /// <summary>
        /// 当前直播配置
        /// </summary>
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            // The request's command and sn are handed to the handler, while GetMics and GetCameras
            // take no arguments. With no handler attached, res is null.
            BroadcastSettings res = EventHelper.GetLiveDefaultConfig?.Invoke(input.command, input.sn);

            return new ApiResult<object>()
            {
                ServiceResult = new WebApiResult<object>()
                {
                    InnerData = res
                }
            };
        }
    }
}
