/*
 * Handles the muteLocalAudio bridge message by parsing the raw JSON into a typed mute audio
 * setting and raising MuteLocalAudio with its Data; the reply is a result wrapping an empty
 * object.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.Common.Helper;
using Galvivel.Windows.Models.Broadcast;
using Galvivel.Windows.Models.Event;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Broadcast
{
    [BridgeProtocolApi("muteLocalAudio")]
    public class MuteLocalAudioApi : IBridgeProtocol<object>
    {
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            var loaclAudioSetting = ConvertUtil.DeserializeJsonToObject<BridgeProtocol<MuteAudioSetting>>(context.JsonString);
            
            // The null-conditional call skips the event when nothing is subscribed, and the reply
            // below does not reflect whether any handler ran.
            EventHelper.MuteLocalAudio?.Invoke(loaclAudioSetting.args.Data);
            return new ApiResult<object>
            {
                ServiceResult = new WebApiResult<object>
                {
                    InnerData = new object()
                }
            };
        }
    }
}
