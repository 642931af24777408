/*
 * Handles "setC2CReceiveMessageOpt" by casting the request's opt to the SDK receive-option enum.
 * It applies that option to the users in userIdList through the SDK service, with a command built
 * from the request's command, sn and context CommandId. It returns null, and exceptions are logged
 * by message.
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
    [BridgeProtocolApi("setC2CReceiveMessageOpt")]
    public class SetC2CReceiveMessageOptApi:IBridgeProtocol<Object>
    {
        public override ApiResult<Object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            try
            {
                BridgeProtocol<SetC2CReceiveMessageOptInput> bp = context.JsonString.DeserializeJsonToObject<BridgeProtocol<SetC2CReceiveMessageOptInput>>();
                var timAsyncCommand = CommonService.CreateTimCommand(input.command, input.sn, context.CommandId);

                // If opt is numeric, the enum cast does not check that it matches a defined
                // member, so any value passes through unchanged.
                var opt = (TIMReceiveMessageOpt)bp.args.Data.opt;
                TImSdkService.GetInstance.TIMMsgSetC2CReceiveMessageOpt(bp.args.Data.userIdList, opt, timAsyncCommand);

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
