/*
 * Bridge handler that creates a group with its first members. It parses the request JSON and maps
 * the page's group info and member list onto the SDK's create-group parameter. It then sends that
 * parameter with an async command built from command, sn and CommandId. Errors are logged with
 * their stack trace, and null is returned either way.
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
using System.Linq;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.IM
{
    /// <summary>
    /// 创建群聊并加入成员
    /// </summary>
    [BridgeProtocolApi("createGroupWithMemberList")]
    public class CreateGroupWithMemberListApi : IBridgeProtocol<Object>
    {
        public override ApiResult<Object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            try
            {
                var bp = context.JsonString.DeserializeJsonToObject<BridgeProtocol<CreateGroupWithMemberListInput>>();

                var timAsyncCommand = CommonService.CreateTimCommand(input.command, input.sn, context.CommandId);

                var info = bp.args.Data.info;
                // Group type maps by exact string: "Public" gives 0, "AVChatRoom" gives 4, and
                // anything else, including "Work", another letter case or null, gives 1. Member
                // role 2 stays 2, and every other number, such as 0 or 3, becomes 1.
                TimGroupCreateGroup param = new TimGroupCreateGroup()
                {
                    create_group_param_group_name = info.groupName,
                    //群类型：SDK 0 Public，1 Work，4 AVChatRoom（与 IMGalvivelService.GetGroupType 相反）
                    create_group_param_group_type = (TIMGroupType)(info.groupType == "Public" ? 0 : info.groupType == "AVChatRoom" ? 4 : 1),
                    create_group_param_notification = info.notification,
                    create_group_param_introduction = info.introduction,
                    create_group_param_face_url = info.faceURL,
                    //成员角色：页面 2 管理员，其余为普通成员；SDK 1 普通成员，2 管理员
                    create_group_param_group_member_array = bp.args.Data.memberList.Select(m => new GroupMemberInfo
                    {
                        Group_Member_Info_Identifier = m.userID,
                        Group_Member_Info_Member_Role = (TIMGroupMemberRole)(m.role == 2 ? 2 : 1)
                    }).ToList()
                };

                // Reached only when building param succeeded; a null info or memberList throws
                // earlier and ends in the catch, where it is only logged.
                TImSdkService.GetInstance.TIMGroupCreate(param, timAsyncCommand);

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
