/*
 * Handles "markGroupMessageAsRead" by reporting the group conversation named by the request's
 * groupId as read through the SDK service. The call uses a command built from the request's
 * command, sn and context CommandId. It returns null on both paths, and failures log message and
 * stack trace.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Communication.Inputs.IM;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.Service.Common;
using Galvivel.Windows.TIMSdk;
using Galvivel.Windows.TIMSdk.TIMEnum;
using System;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.IM
{
    [BridgeProtocolApi("markGroupMessageAsRead")]
    public class MarkGroupMessageAsReadApi : IBridgeProtocol<Object>
    {
        public override ApiResult<Object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            try
            {
                BridgeProtocol<GroupBaseInput> bp = context.JsonString.DeserializeJsonToObject<BridgeProtocol<GroupBaseInput>>();
                var timAsyncCommand = CommonService.CreateTimCommand(input.command, input.sn, context.CommandId);

                // This is the same call as the C2C read report except that the conversation type
                // is Group; the third argument is always empty.
                TImSdkService.GetInstance.TIMMsgReportReaded(bp.args.Data.groupId, TIMConvType.kTIMConv_Group, "", timAsyncCommand);

                return null;
            }
            catch (Exception ex)
            {
                NLog.LogManager.GetCurrentClassLogger().Error(ex.Message + ex.StackTrace);
                return null;
            }
        }
    }
}
