/*
 * Handles "getUsersInfo" by passing the requested user ids to the SDK profile lookup. The call
 * carries a command built from the request's command, sn and context CommandId. It returns null,
 * and failures are logged by message and also return null.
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
    [BridgeProtocolApi("getUsersInfo")]
    public class GetUsersInfoApi : IBridgeProtocol<Object>
    {
        public override ApiResult<Object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            try
            {
                var bp = context.JsonString.DeserializeJsonToObject<BridgeProtocol<GetUsersInfoInput>>();

                var timAsyncCommand = CommonService.CreateTimCommand(input.command, input.sn, context.CommandId);

                // The false flag is the same for every request. A missing args or Data throws into
                // the catch.
                TImSdkService.GetInstance.TIMProfileGetUserProfileList(bp.args.Data.userIDList, false, timAsyncCommand);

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
