/*
 * Answers noticeVoiceStatus by switching the global PlayAudioVoice flag, which
 * PlayChargingSucceededApi checks before playing its sounds.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Communication.Inputs.Common;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using System.Media;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Common
{
    /// <summary>
    /// 通知播放音频状态
    /// </summary>
    [BridgeProtocolApi("noticeVoiceStatus")]
    public class NoticeVoiceStatusApi : IBridgeProtocol<object>
    {
        /// <summary>
        /// 执行
        /// </summary>
        /// <param name="input"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            var apiInput = context.JsonString.DeserializeJsonToObject<BridgeProtocol<NoticeVoiceStatusInput>>();
            if (apiInput!=null)
            {
                // open equal to 1 turns playback on and any other value turns it off; args.Data
                // must be present once the request has parsed.
                AppBaseConfig.Instance.PlayAudioVoice = apiInput.args.Data.open == 1;
            }
            // The reply reports result=true with an empty errorMsg whether or not the request
            // parsed.
            return new ApiResult<object> { ServiceResult = new WebApiResult<object> { InnerData=new {result=true,errorMsg=""} } };
        }

    }
}
