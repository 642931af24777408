/*
 * Sets how an IM group's messages are received by passing the group id and an option value from
 * the request to the TIM SDK. A command built from the incoming protocol goes along with the call.
 * The method returns null after the call and after a logged error.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Communication.Inputs.IM;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.Models.Im;
using Galvivel.Windows.Service.Common;
using Galvivel.Windows.TIMSdk;
using Galvivel.Windows.TIMSdk.TIMEnum;
using System;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.IM
{
    [BridgeProtocolApi("setGroupReceiveMessageOpt")]
    public class SetGroupReceiveMessageOptApi : IBridgeProtocol<object>
    {
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            try
            {
                BridgeProtocol<SetGroupReceiveMessageOptInput> pushGroupReceiveMessageOptInput = ConvertUtil.DeserializeJsonToObject<BridgeProtocol<SetGroupReceiveMessageOptInput>>(context.JsonString);
                // command and sn are taken from the input parameter rather than from the request
                // parsed above.
                var timCommand = CommonService.CreateTimCommand(input.command, input.sn, context.CommandId);

                // The integer opt is cast straight to TIMReceiveMessageOpt; C# allows a value with
                // no named member, so no range check happens here.
                TIMReceiveMessageOpt timReceiveMessageOpt = (TIMReceiveMessageOpt)pushGroupReceiveMessageOptInput.args.Data.opt;

                //调用sdk，设置接受消息类型
                TImSdkService.GetInstance.TIMMsgSetGroupReceiveMessageOpt(pushGroupReceiveMessageOptInput.args.Data.groupId, timReceiveMessageOpt, timCommand);

                return null;
            }
            catch (Exception ex)
            {
                NLogHelper.Error(ex.Message);
                return null;
            }
        }
    }
}
