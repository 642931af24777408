/*
 * Turns a bridge "setGroupInfo" request into one SDK call that modifies group profile fields. The
 * request JSON is read into a typed input, and each field that was supplied is copied onto a
 * TIMSetGroupInfo and marked with its modify flag. A command built from the request identifiers is
 * passed along with it.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Communication.Inputs.IM;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.BaseModel.GalvivelWindows;
using Galvivel.Windows.Common;
using Galvivel.Windows.Models.Im;
using Galvivel.Windows.Service.Common;
using Galvivel.Windows.TIMSdk.TIMEntity.Group;
using Galvivel.Windows.TIMSdk.TIMEnum;
using System;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.IM
{
    [BridgeProtocolApi("setGroupInfo")]
    public class SetGroupInfoApi : IBridgeProtocol<object>
    {
        public override ApiResult<object> DoExecute(BridgeProtocol bp, BridgeProtocolContext context)
        {
            try
            {
                // The raw context JSON is deserialized again as a typed protocol to reach
                // args.Data; bp is used only for command and sn.
                var input = ConvertUtil.DeserializeJsonToObject<BridgeProtocol<SetGroupInfoInput>>(context.JsonString).args.Data;

                TIMSetGroupInfo setGroupInfoModel = new TIMSetGroupInfo(input.groupID);
                // A null or empty string means "leave unchanged": the field is not set and no flag
                // is added. For example, groupName "" with notification "hi" sends only the NOTIFY
                // flag.
                if (!string.IsNullOrEmpty(input.groupName))
                {
                    setGroupInfoModel.kTIMGroupModifyInfoParamGroupName = input.groupName;
                    setGroupInfoModel.AddModifyItem(TIMGroupModifyInfoFlag.TIM_GROUP_MODIFY_INFO_FLAG_NAME);
                }

                if (!string.IsNullOrEmpty(input.notification))
                {
                    setGroupInfoModel.kTIMGroupModifyInfoParamNotification = input.notification;
                    setGroupInfoModel.AddModifyItem(TIMGroupModifyInfoFlag.TIM_GROUP_MODIFY_INFO_FLAG_NOTIFY);
                }

                if (!string.IsNullOrEmpty(input.introduction))
                {
                    setGroupInfoModel.kTIMGroupModifyInfoParamIntroduction = input.introduction;
                    setGroupInfoModel.AddModifyItem(TIMGroupModifyInfoFlag.TIM_GROUP_MODIFY_INFO_FLAG_INTRODUCTION);
                }

                if (!string.IsNullOrEmpty(input.faceUrl))
                {
                    setGroupInfoModel.kTIMGroupModifyInfoParamFaceUrl = input.faceUrl;
                    setGroupInfoModel.AddModifyItem(TIMGroupModifyInfoFlag.TIM_GROUP_MODIFY_INFO_FLAG_FACE_URL);
                }

                // allMuted is nullable, so false still counts as an explicit change; only null
                // skips it.
                if (input.allMuted.HasValue)
                {
                    setGroupInfoModel.kTIMGroupModifyInfoParamIsShutupAll = input.allMuted.Value;
                    setGroupInfoModel.AddModifyItem(TIMGroupModifyInfoFlag.TIM_GROUP_MODIFY_INFO_FLAG_SHUTUP_ALL);
                }

                // The command carries the request's command, sn and CommandId into the SDK call.
                var timCommand = CommonService.CreateTimCommand(bp.command, bp.sn, context.CommandId);

                //调用sdk，设置群信息
                TIMSdk.TImSdkService.GetInstance.TIMGroupModifyGroupInfo(setGroupInfoModel, timCommand);

                // Both this path and the catch path return null.
                return null;
            }
            catch (Exception ex)
            {
                // Only the message is logged, and the exception goes no further.
                NLogHelper.Error(ex.Message);
                return null;
            }
        }
    }
}
