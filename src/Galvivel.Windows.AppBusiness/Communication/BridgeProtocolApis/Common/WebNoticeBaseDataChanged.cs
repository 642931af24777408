/*
 * Relays an H5 notice that base data changed to EventHelper.ReceiveWebBaseDataChanged and returns
 * an empty ApiResult.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Models.Event;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Common
{
    [BridgeProtocolApi("h5NoticeBaseDataChanged")]
    public class WebNoticeBaseDataChanged : IBridgeProtocol<object>
    {
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            // The request body is not read, and subscribers get a new plain object with no
            // content.
            EventHelper.ReceiveWebBaseDataChanged?.Invoke(new object());
            return new ApiResult<object> { };
        }
    }
}
