/*
 * Forwards a start-screen-sharing request from the page by passing the parsed ShareScreenSetting
 * to the handler on EventHelper.ShareScreen.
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
    /// 开始共享屏幕
    /// </summary>
    [BridgeProtocolApi("cmdOnShareScreen")]
    public class CmdOnShareScreenApi : IBridgeProtocol<object>
    {
        /// <summary>
        /// 开始共享屏幕
        /// </summary>
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            // args.Data is taken from the whole request JSON in context as a ShareScreenSetting.
            var _args = ConvertUtil.DeserializeJsonToObject<BridgeProtocol<ShareScreenSetting>>(context.JsonString);

            // With no handler attached, no sharing starts, yet the reply is still the empty
            // object.
            EventHelper.ShareScreen?.Invoke(_args.args.Data);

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
