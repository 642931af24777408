/*
 * Handles "sendCustomMessage" by sending the request's text and desc as a custom message in a
 * one-to-one conversation with userID, through the SDK service. Unlike most handlers here it
 * returns a result itself. On success that is Flag true with the request data echoed back; on
 * failure it is Flag false with the exception message.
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
    [BridgeProtocolApi("sendCustomMessage")]
    public class SendCustomMessage : IBridgeProtocol<Object>
    {
        public override ApiResult<Object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            try
            {
                BridgeProtocol<SendCustomMessageInput> bp = context.JsonString.DeserializeJsonToObject<BridgeProtocol<SendCustomMessageInput>>();

                var timAsyncCommand = CommonService.CreateTimCommand(input.command, input.sn, context.CommandId);
                // The trailing false is the same for every request, and the command comes before
                // it, unlike in the text-message calls.
                TImSdkService.GetInstance.TIMMsgSendCustomMsg(bp.args.Data.userID, TIMConvType.kTIMConv_C2C, bp.args.Data.text, bp.args.Data.desc, timAsyncCommand, false);

                // Flag true only means the SDK call returned without throwing; the echoed data is
                // the input, not a server reply.
                return new ApiResult<object>
                {
                    Flag = true,
                    ServiceResult = new WebApiResult<Object>
                    {
                        InnerData = bp.args.Data
                    }
                };
            }
            catch (Exception ex) 
            {
                NLog.LogManager.GetCurrentClassLogger().Error(ex.Message);
                //返回发送结果
                return new ApiResult<object>
                {
                    Flag = false,
                    Message = ex.Message
                };
            }
        }
    }
}
