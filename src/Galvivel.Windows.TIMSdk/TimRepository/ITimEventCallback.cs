using Galvivel.Windows.TIMSdk.GalvivelModels;
using Galvivel.Windows.TIMSdk.TIMEntity.Message;
using Galvivel.Windows.TIMSdk.TIMEntity.Friend;
using Galvivel.Windows.TIMSdk.TIMEntity.Group;
using Galvivel.Windows.TIMSdk.TIMEntity.UserProfile;
using Galvivel.Windows.TIMSdk.TIMEnum;
using System.Collections.Generic;

namespace Galvivel.Windows.TIMSdk.TimRepository
{
    /// <summary>
    /// IM SDK 回调事件的处理（TImSdkService 收到SDK回调后转给它）
    /// </summary>
    public interface ITimEventCallback
    {
        /// <summary>
        /// Implementations receive these from the SDK callback path. In IMGalvivelService each one
        /// converts its payload and raises the matching TimEventHelper event.
        /// </summary>
        void OnTIMLoginCallback(TimResultModel result);
        void OnNetworkStatusChanged(TIMNetworkStatus status);
        void OnTIMKickedOfflineNotifyEvent();
        void OnTIMUserSigExpiredCallbackEvent();
        void OnNewConvNotify(TIMConvEvent result, List<ConvInfo> list);
        void OnLocalConvList(List<ConvInfo> list, int commandId);
        void OnIMConvCreateCallBack(TimResultModel timResultModel, ConvInfo convInfo);
        void DeletConvCallback(int commandId);
        void OnTIMSendMsg(TimResultModel result, List<TIMEntity.Message.Message> message);
        void OnTIMRecvNewMsg(int commandId, List<TIMEntity.Message.Message> messInfo);
        void OnTIMMsgGetMsgList(TimResultModel result, List<TIMEntity.Message.Message> messInfo);
        void OnTIMMsgListDelete(TimResultModel result, string message);
        void GetUserProfileList(List<UserProfile> userProfiles, int commandId);
        void CreateGroupCallback(TimResultModel result, TimCreateGroupResult message);
        /// <summary>
        /// The string json_params members receive raw SDK JSON text. The implementation parses it
        /// and passes typed models onward.
        /// </summary>
        void GetGroupGetGroupInfoList(string json_params, int commandId);
        void QuitGroupCallback(int commandId);
        void SetGroupAttribute(string json_params, int commandId);
        void GetGroupMemberList(string json_params, int commandId);
        void GroupModifyGroupInfo(string json_params, int id);
        void GroupInviteMemberCallback(string json_params, string groupId, int commandId);
        void GroupDeleteMemberCallback(string json_params, string groupId, int commandId);
        void GroupTipEventNotice(string json_params);
        void OnTIMFriendshipGetFriendProfileList(List<FriendProfile> friendProfiles);
        void OnTIMFriendshipGetPendencyList(PendencyPage pendencyPage);
        void DownloadComplate(long messgaeUniqueId, TIMDownloadType paramId, string convId);
        /// <summary>
        /// Both OnTimCallFailed overloads end in the same event. The implementation wraps code,
        /// message and commandId into a TimResultModel and calls the other overload.
        /// </summary>
        void OnTimCallFailed(uint code, string message, int commandId);
        void OnTimCallFailed(TimResultModel result);
        void OnTIMConvPinConversationCallback(TimResultModel result, int commandId);
        void OnTIMMsgSetC2CReceiveMessageOptCallback(TimResultModel result, int commandId);
        void OnTIMMsgSetGroupReceiveMessageOptCallback(TimResultModel result, int commandId);
        void OnTIMConvCleanConversationUnreadMessageCountCallback(TimResultModel result, int commandId);
        void GetJoinedGroupList(string json_params, int commandId);
        void OnTIMMsgReportReadedCallback(TimResultModel result);
    }
}

namespace Galvivel.Windows.TIMSdk.TIMEntity.Callback { }
