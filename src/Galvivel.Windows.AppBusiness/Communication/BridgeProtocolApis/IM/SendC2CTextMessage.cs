/*
 * Handles "sendC2CTextMessage" by sending the request's text to the user named by userID as a
 * one-to-one text message through the SDK service. The call carries a command built from the
 * request's command, sn and context CommandId. It returns null on success and on failure, and
 * exceptions are logged by message.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Communication.Inputs.IM;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.Service.Common;
using Galvivel.Windows.TIMSdk;
using Galvivel.Windows.TIMSdk.TIMEnum;
using NLog;
using System;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.IM
{
    /// <summary>
    /// 发送C2C文本消息
    /// </summary>
    [BridgeProtocolApi("sendC2CTextMessage")]
    public class SendC2CTextMessageApi : IBridgeProtocol<Object>
    {
        public override ApiResult<Object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            try
            {
                BridgeProtocol<SendC2CMessageInput> bp = context.JsonString.DeserializeJsonToObject<BridgeProtocol<SendC2CMessageInput>>();

                var timAsyncCommand = CommonService.CreateTimCommand(input.command, input.sn, context.CommandId);

                var jsonInput = bp.args.Data.SerializeObject();

                // The conversation type is fixed to C2C, so userID is the recipient.
                TImSdkService.GetInstance.TIMMsgSendTextMsg(bp.args.Data.userID, TIMConvType.kTIMConv_C2C, bp.args.Data.text, timAsyncCommand);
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
