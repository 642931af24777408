/*
 * Ends the current recording and turns it into text. It stops the NAudioRecorderHelper singleton,
 * sends the recorded file to SpeechService, and returns the recognized text to the page.
 */
using System;

using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Communication.Inputs.Common;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common.Utils;
using Galvivel.Windows.Service.Speech;

using NLog;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Common
{
    /// <summary>
    /// 结束录音
    /// </summary>
    [BridgeProtocolApi("cmdEndRecord")]
    public class StopRecordApi : IBridgeProtocol<SpeechTextInput>
    {
        /// <summary>
        /// 执行方法
        /// </summary>
        /// <param name="input">协议数据</param>
        /// <param name="context">上下文</param>
        public override ApiResult<SpeechTextInput> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            try
            {
                // Recording is stopped before the file name is fetched and handed to recognition.
                NAudioRecorderHelper.GetInstance().StopRec();

                SpeechService _sp = new SpeechService();
                // Blocks on .Result until recognition finishes. The file name comes from the same
                // helper that StartRecordApi used, and the format arguments are fixed.
                WebApiResult<string> textResult = _sp.RecognizerText(NAudioRecorderHelper.GetInstance().GetRecorderFileName(), "pcm", 16000, true, true, false).Result;

                // Flag copies the service's Success, and the returned text is wrapped in a
                // SpeechTextInput even when recognition was unsuccessful.
                return new ApiResult<SpeechTextInput>
                {
                    Flag = textResult.Success,
                    ServiceResult = new WebApiResult<SpeechTextInput>
                    {
                        InnerData = new SpeechTextInput(textResult.InnerData)
                    }
                };
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message + ex.StackTrace);
                // On any exception the error is logged and null is returned instead of an
                // ApiResult.
                return null;
            }
        }
    }
}
