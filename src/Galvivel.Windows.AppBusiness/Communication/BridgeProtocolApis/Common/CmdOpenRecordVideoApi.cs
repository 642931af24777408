/*
 * Hands the list of video play history records from the request to OpenVideoHistoryRecord
 * subscribers and returns a blank result.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Communication.Inputs.Common;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.Models.Event;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Common
{
    [BridgeProtocolApi("cmdAppOpenRecordVideo")]
    public class CmdAppOpenRecordVideoApi : IBridgeProtocol<object>
    {
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            var openRecordInput = ConvertUtil.DeserializeJsonToObject<BridgeProtocol<VideoPlayHistoryRecord>>(context.JsonString).args.Data;

            // recordList is read without a null check, so the request must include it; an empty
            // list raises no event.
            if (openRecordInput.recordList.Count > 0)
            {
                EventHelper.OpenVideoHistoryRecord?.Invoke(openRecordInput.recordList);
            }

            return new ApiResult<object>();
        }
    }
}
