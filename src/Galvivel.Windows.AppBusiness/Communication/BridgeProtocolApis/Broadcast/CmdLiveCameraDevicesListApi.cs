/*
 * Answers a page request for the live camera list by calling the handler attached to
 * EventHelper.GetCameras and returning its result as the payload.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Models.Event;


namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Broadcast
{
    /// <summary>
    /// 当前直播设备摄像头列表
    /// </summary>
    [BridgeProtocolApi("cmdLiveCameraDevicesList")]
    public class CmdLiveCameraDevicesListApi : IBridgeProtocol<object>
    {
        /// <summary>
        /// 当前直播设备摄像头列表
        /// </summary>
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            // With no handler attached the call is skipped and InnerData is null, so callers must
            // accept an empty reply.
            var res = EventHelper.GetCameras?.Invoke();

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
