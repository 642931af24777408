/*
 * Handles "getJoinedGroupList", which takes no arguments. It builds a command from the request's
 * command, sn and context CommandId and asks the SDK service for the groups the user has joined.
 * It returns null, and on an exception it logs and returns null.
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
    [BridgeProtocolApi("getJoinedGroupList")]
    public class GetJoinedGroupListApi : IBridgeProtocol<Object>
    {
        public override ApiResult<Object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            try
            {
                var _ = context.JsonString.DeserializeJsonToObject<BridgeProtocol<Object>>();

                var timAsyncCommand = CommonService.CreateTimCommand(input.command, input.sn, context.CommandId);

                TImSdkService.GetInstance.TIMGroupGetJoinedGroupList(timAsyncCommand);

                return null;
            }
            catch (Exception ex)
            {
                // Unlike some handlers here, the log entry includes the stack trace as well as the
                // message.
                NLog.LogManager.GetCurrentClassLogger().Error(ex.Message + ex.StackTrace);
                return null;
            }
        }
    }
}
