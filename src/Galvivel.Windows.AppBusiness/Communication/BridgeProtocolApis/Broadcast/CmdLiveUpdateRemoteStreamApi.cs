/*
 * Takes a picture-in-picture update for the live view from the page and passes its
 * UpdateRemoteViewSetting to EventHelper.SwitchLiveUpdateRemoteStream.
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
    /// 更新直播画中画设置
    /// </summary>
    [BridgeProtocolApi("cmdLiveUpdateRemoteStream")]
    public class CmdLiveUpdateRemoteStreamApi : IBridgeProtocol<object>
    {
        /// <summary>
        /// 更新直播画中画设置
        /// </summary>
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            // The setting is read from args.Data of the raw JSON in context, not from the untyped
            // input.
            var _args = ConvertUtil.DeserializeJsonToObject<BridgeProtocol<UpdateRemoteViewSetting>>(context.JsonString);

            // The handler is invoked before the reply is built. With none attached, the setting
            // goes nowhere and the reply is unchanged.
            EventHelper.SwitchLiveUpdateRemoteStream?.Invoke(_args.args.Data);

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
