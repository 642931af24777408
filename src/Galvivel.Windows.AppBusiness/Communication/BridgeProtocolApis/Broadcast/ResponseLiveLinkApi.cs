/*
 * Handles the responseLiveLink bridge message by parsing the raw JSON into a typed live link
 * response model, raising ResponseLiveLink with its Data and the request's sn, and then replying
 * with an empty-object result.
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
    [BridgeProtocolApi("responseLiveLink")]
    public class ResponseLiveLinkApi : IBridgeProtocol<object>
    {
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            var setting = ConvertUtil.DeserializeJsonToObject<BridgeProtocol<ResponseLiveLinkViewModel>>(context.JsonString);
            
            // Handlers receive sn from input beside the data; the reply carries nothing of what
            // they did.
            EventHelper.ResponseLiveLink?.Invoke(setting.args.Data,input.sn);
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
