/*
 * Plays a local WAV notice for the appLocalPrescriptionChargeSucceeded call, choosing the file
 * from the request's status and honouring the PlayAudioVoice switch.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Communication.Inputs.Common;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using System;
using System.Diagnostics;
using System.IO;
using System.Media;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Common
{
    /// <summary>
    /// 播放已收费或已结算
    /// </summary>
    [BridgeProtocolApi("appLocalPrescriptionChargeSucceeded")]
    public class PlayChargingSucceededApi : IBridgeProtocol<object>
    {
        /// <summary>
        /// 执行
        /// </summary>
        /// <param name="input"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            try
            {

                var apiInput = context.JsonString.DeserializeJsonToObject<BridgeProtocol<PlayChargingVoiceInput>>();
                string fileFullPath = Path.Combine(CommonUtils.GetApplicationDirectory(), "ConfigFiles");
                // status "1" selects ConfigFiles/prescription.wav; any other value, including
                // null, selects ConfigFiles/charge.wav.
                fileFullPath = Path.Combine(fileFullPath, apiInput.args.Data.status == "1" ? "prescription.wav" : "charge.wav");
                if (File.Exists(fileFullPath) && AppBaseConfig.Instance.PlayAudioVoice)
                {
                    SoundPlayer sp = new SoundPlayer(fileFullPath);
                    // SoundPlayer.Play plays on a separate thread and returns at once, so the
                    // reply does not wait for the sound to end.
                    sp.Play();
                }

            }
            catch (Exception ex)
            {
                // Errors, such as a missing args payload, are only written to Trace, and the
                // default result is returned either way.
                Trace.Write(ex.Message);
            }
            return new ApiResult<object>();
        }

    }
}
