/*
 * Handles "getGroupMemberList". It reads the group id and paging sequence from the request JSON
 * and packs them into a member-list parameter. That parameter goes to the SDK service together
 * with a command built from the request's command, sn and context CommandId. The method returns
 * null on both success and failure, and logs exceptions by message only.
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
    [BridgeProtocolApi("getGroupMemberList")]
    public class GetGroupMemberListApi : IBridgeProtocol<Object>
    {
        public override ApiResult<Object> DoExecute(BridgeProtocol bp, BridgeProtocolContext context)
        {
            try
            {
                var protocol = context.JsonString.DeserializeJsonToObject<BridgeProtocol<GetGroupMemberListInput>>();

                var param = protocol.args;

                // nextSeq is copied as given, so the caller picks which page is requested.
                GroupMemberInfoList info = new GroupMemberInfoList()
                {
                    group_get_members_info_list_param_group_id = param.Data.groupId,
                    group_get_members_info_list_param_next_seq = param.Data.nextSeq,
                };

                var timAsyncCommand = CommonService.CreateTimCommand(bp.command, bp.sn, context.CommandId);

                TImSdkService.GetInstance.TIMGroupGetMemberInfoList(info, timAsyncCommand);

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
