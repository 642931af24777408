/*
 * Handles "kickGroupMember" by building a delete-member parameter from the request's group id,
 * reason and member list. It passes that to the SDK service with a command built from the
 * request's command, sn and context CommandId. It returns null either way, and logs message and
 * stack trace when an exception occurs.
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
    [BridgeProtocolApi("kickGroupMember")]
    public class KickGroupMemberApi : IBridgeProtocol<Object>
    {
        public override ApiResult<Object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            try
            {
                var bp = context.JsonString.DeserializeJsonToObject<BridgeProtocol<KickGroupMemberInput>>();

                var timAsyncCommand = CommonService.CreateTimCommand(input.command, input.sn, context.CommandId);

                // With null Data no SDK call is made and null is returned. A null args throws and
                // is caught.
                if (bp.args.Data != null)
                {
                    GroupKickGroupMember param = new GroupKickGroupMember();
                    param.group_delete_member_param_group_id = bp.args.Data.groupId;
                    // The request's reason is carried in the parameter's user data field.
                    param.group_delete_member_param_user_data = bp.args.Data.reason;
                    param.group_delete_member_param_identifier_array = bp.args.Data.memberList;
                    TImSdkService.GetInstance.TIMGroupDeleteMember(param, timAsyncCommand);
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
