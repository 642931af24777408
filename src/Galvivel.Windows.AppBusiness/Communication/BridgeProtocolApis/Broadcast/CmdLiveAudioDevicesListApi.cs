/*
 * Answers a page request for the live microphone list by calling the handler attached to
 * EventHelper.GetMics and returning whatever it produces.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Models.Event;


namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Broadcast
{
    /// <summary>
    /// 当前直播设备静音、音量、麦克风列表
    /// </summary>
    [BridgeProtocolApi("cmdLiveAudioDevicesList")]
    public class CmdLiveAudioDevicesListApi : IBridgeProtocol<object>
    {
        /// <summary>
        /// 当前直播设备静音、音量、麦克风列表
        /// </summary>
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            // When no handler is attached, res is null and the reply carries null InnerData
            // instead of failing.
            var res = EventHelper.GetMics?.Invoke();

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
