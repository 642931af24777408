/*
 * Passes the camera and microphone selection sent by the page to the handler on
 * EventHelper.LiveDevicesSelected and acknowledges with an empty object.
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
    /// 当前选中的摄像头及麦克风列表
    /// </summary>
    [BridgeProtocolApi("cmdLiveDevicesSelected")]
    public class CmdLiveDevicesSelectedApi : IBridgeProtocol<object>
    {
        /// <summary>
        /// 当前选中的摄像头及麦克风列表
        /// </summary>
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            // The typed selection lives under args.Data of the raw request JSON, so it is parsed
            // from context.JsonString.
            BridgeProtocol<LiveDevicesSelectedSetting> _args = ConvertUtil.DeserializeJsonToObject<BridgeProtocol<LiveDevicesSelectedSetting>>(context.JsonString);

            EventHelper.LiveDevicesSelected?.Invoke(_args.args.Data);

            // The reply is an empty object whether or not any handler received the selection.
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
