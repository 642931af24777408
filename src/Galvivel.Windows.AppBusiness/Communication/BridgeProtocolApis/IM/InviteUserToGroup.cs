/*
 * Handles "inviteUserToGroup" by copying the group id and user list from the request into an
 * invite parameter. It sends that through the SDK service with a command built from the request's
 * command, sn and context CommandId. It returns null in every case, and logs message and stack
 * trace on failure.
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

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.IM
{
    [BridgeProtocolApi("inviteUserToGroup")]
    public class InviteUserToGroupApi : IBridgeProtocol<Object>
    {
        public override ApiResult<Object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            try
            {
                var bp = context.JsonString.DeserializeJsonToObject<BridgeProtocol<InviteUserToGroupInput>>();

                var timAsyncCommand = CommonService.CreateTimCommand(input.command, input.sn, context.CommandId);

                //执行一个sdk方法
                if (bp.args.Data != null)
                {
                    // This runs only when Data is present. With no Data nothing is sent and the
                    // method still returns null, while a missing args throws into the catch.
                    GroupInviteMemberParam param = new GroupInviteMemberParam();
                    param.group_invite_member_param_group_id = bp.args.Data.groupId;
                    param.group_invite_member_param_identifier_array = bp.args.Data.userList;
                    TImSdkService.GetInstance.TIMGroupInviteMember(param, timAsyncCommand);
                }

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
