/*
 * Forwards the latest microphone volume pushed by the page to whatever handler is attached to
 * EventHelper.CurrentAudioVolume, then answers with an empty payload.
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
    /// 获取最新麦克风音量大小
    /// </summary>
    [BridgeProtocolApi("cmdCurrentAudioVolume")]
    public class CmdCurrentAudioVolumeApi : IBridgeProtocol<object>
    {
        /// <summary>
        /// 获取最新麦克风音量大小
        /// </summary>
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            // The whole request JSON is parsed again as BridgeProtocol<AudioVolumeSetting> to
            // reach the typed args.Data.
            BridgeProtocol<AudioVolumeSetting> _args = ConvertUtil.DeserializeJsonToObject<BridgeProtocol<AudioVolumeSetting>>(context.JsonString);

            // The null-conditional call means nothing happens when no handler is attached, and the
            // reply is the same either way.
            EventHelper.CurrentAudioVolume?.Invoke(_args.args.Data);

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
