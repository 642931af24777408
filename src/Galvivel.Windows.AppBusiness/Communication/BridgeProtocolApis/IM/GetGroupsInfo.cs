/*
 * Handles "getGroupsInfo" by collecting the requested group ids into a list and asking the SDK
 * service for their info. The call carries a command built from the request's command, sn and
 * context CommandId. It returns null, and exceptions are logged and also yield null.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Communication.Inputs.IM;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.Service.Common;
using Galvivel.Windows.TIMSdk;
using Galvivel.Windows.TIMSdk.TIMEntity.Group;
using Galvivel.Windows.TIMSdk.TIMEnum;
using System;
using System.Collections.Generic;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.IM
{
    [BridgeProtocolApi("getGroupsInfo")]
    public class GetGroupsInfoApi : IBridgeProtocol<Object>
    {
        public override ApiResult<Object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            try
            {
                BridgeProtocol<GetGroupInfoInput> bp = context.JsonString.DeserializeJsonToObject<BridgeProtocol<GetGroupInfoInput>>();

                var timAsyncCommand = CommonService.CreateTimCommand(input.command, input.sn, context.CommandId);

                // When args is missing, the list stays empty and the SDK is still called with it.
                // A missing Data or a null groupIDList throws inside the try and is logged.
                List<string> targetList = new List<string>();
                if (bp.args != null)
                {
                    targetList.AddRange(bp.args.Data.groupIDList);
                }
                TImSdkService.GetInstance.TIMGroupGetGroupInfoList(targetList, timAsyncCommand);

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
