/*
 * Handles the liveSetVideoFillMode bridge message: the raw JSON becomes a typed fill mode model,
 * its Data is raised on SetVideoFillMode, and the result carries an empty object as payload.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.Common.Helper;
using Galvivel.Windows.Models.Broadcast;
using Galvivel.Windows.Models.Event;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Broadcast
{
    [BridgeProtocolApi("liveSetVideoFillMode")]
    public class LiveSetVideoFillModeApi : IBridgeProtocol<object>
    {
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            var setting = ConvertUtil.DeserializeJsonToObject<BridgeProtocol<FillModeViewModel>>(context.JsonString);
            
            EventHelper.SetVideoFillMode?.Invoke(setting.args.Data);
            // InnerData is a new object rather than null, so this reply always holds a non-null
            // payload.
            return new ApiResult<object>
            {
                ServiceResult = new WebApiResult<object>
                {
                    InnerData = new object()
                }
            };
        }
    }
}
