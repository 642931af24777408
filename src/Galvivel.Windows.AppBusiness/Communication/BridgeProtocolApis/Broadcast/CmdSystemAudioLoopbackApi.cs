/*
 * Handles cmdSystemAudioLoopback by returning an empty payload at once. The request contents are
 * not read and no event is raised.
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
    /// 获取系统麦克风音量
    /// </summary>
    [BridgeProtocolApi("cmdSystemAudioLoopback")]
    public class CmdSystemAudioLoopbackApi : IBridgeProtocol<object>
    {
        /// <summary>
        /// 获取系统麦克风音量
        /// </summary>
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            // The reply has the same shape as the other broadcast commands: a WebApiResult whose
            // InnerData is an empty anonymous object.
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
