/*
 * Handles the startLiveLink bridge message: the raw JSON is parsed into a typed start setting,
 * whose Data is raised on StartLiveLink with the request's sn, and a result wrapping an empty
 * object is returned.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.Common.Helper;
using Galvivel.Windows.Models.Broadcast;
using Galvivel.Windows.Models.Event;
using static Galvivel.Windows.AppBusiness.MessageCore.Constants.MessageCoreConstants;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Broadcast
{
    [BridgeProtocolApi("startLiveLink")]
    public class StartLiveLinkApi : IBridgeProtocol<object>
    {
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            // The JSON must carry args, since args.Data is read without a null check.
            var loaclVideoSetting = ConvertUtil.DeserializeJsonToObject<BridgeProtocol<StartLiveLinkSetting>>(context.JsonString);
            
            EventHelper.StartLiveLink?.Invoke(loaclVideoSetting.args.Data, input.sn);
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
