/*
 * Starts a microphone recording through the NAudioRecorderHelper singleton, logging any failure
 * and returning an empty ApiResult in both cases.
 */
using System;

using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Communication.Inputs.Common;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.Common.Utils;
using Galvivel.Windows.Service.Database;
using Galvivel.Windows.Service.Speech;

using NLog;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Common
{
    /// <summary>
    ///开始录音
    /// </summary>
    [BridgeProtocolApi("cmdStartRecord")]
    public class StartRecordApi : IBridgeProtocol<object>
    {
        /// <summary>
        /// 执行方法
        /// </summary>
        /// <param name="input">协议数据</param>
        /// <param name="context">上下文</param>
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            try
            {
                // A recorder file is prepared before recording starts, and the helper keeps its
                // name so the stop command can later pass that file to speech recognition.
                NAudioRecorderHelper.GetInstance().CreateRecorderFile();
                NAudioRecorderHelper.GetInstance().StartRec();

                return new ApiResult<object>();
            }
            catch (Exception ex)
            {
                // A failure in either step is logged and answered exactly like success.
                logger.Error(ex.Message + ex.StackTrace);
                return new ApiResult<object>();
            }
        }
    }
}
