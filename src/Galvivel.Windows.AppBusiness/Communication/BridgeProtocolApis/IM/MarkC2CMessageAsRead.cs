/*
 * Handles "markC2CMessageAsRead" by reporting the one-to-one conversation with the given user as
 * read through the SDK service. The call uses a command built from the request's command, sn and
 * context CommandId. It returns null, and exceptions are logged by message only.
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
    [BridgeProtocolApi("markC2CMessageAsRead")]
    public class MarkC2CMessageAsReadApi : IBridgeProtocol<Object>
    {
        public override ApiResult<Object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            try
            {
                BridgeProtocol<ImReportAsReadInput> bp = context.JsonString.DeserializeJsonToObject<BridgeProtocol<ImReportAsReadInput>>();
                var timAsyncCommand = CommonService.CreateTimCommand(input.command, input.sn, context.CommandId);

                // The conversation type is fixed to C2C, so userID names the peer, and the third
                // argument is always an empty string.
                TImSdkService.GetInstance.TIMMsgReportReaded(bp.args.Data.userID, TIMConvType.kTIMConv_C2C, "", timAsyncCommand);

                return null;
            }
            catch (Exception ex)
            {
                NLog.LogManager.GetCurrentClassLogger().Error(ex.Message);
                return null;
            }
        }
    }
}
