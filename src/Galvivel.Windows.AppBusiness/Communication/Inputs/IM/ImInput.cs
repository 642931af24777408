/*
 * Plain data classes carry IM requests and per-user results: conversations, messages, groups,
 * users and receive options. They hold properties only, and the one logic in the file is in the
 * constructors of the two group-creation inputs. Most classes derive from BaseData; the
 * group-creation shapes, the two per-user result rows, OpenChatFileInput and LocalMessageInput do
 * not. Properties use lower-camel names, and ID casing differs between classes (groupId versus
 * groupID), so a new field must match the casing of its siblings.
 */
using System;
using System.Collections.Generic;
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.TIMSdk.GalvivelModels;

namespace Galvivel.Windows.AppBusiness.Communication.Inputs.IM
{
    /// <summary>
    /// The clean point is given twice, as a millisecond timestamp and as a message sequence, both
    /// 64-bit; a seconds value such as 1700000000 would be read as about 20 minutes after the 1970
    /// epoch.
    /// </summary>
    public class CleanConversationUnreadMessageCountInput: BaseData
    {
        /// <summary>
        /// 会话ID
        /// </summary>
        public string conversationId { get; set; }

        /// <summary>
        /// 消息清除时间戳（毫秒
        /// </summary>
        public long cleanTimestamp { get; set; }

        /// <summary>
        /// 消息序号
        /// </summary>
        public long cleanSequence { get; set; }
    }
    /// <summary>
    /// nextSeq and count are plain ints with no defaults, so an unset instance sends 0 for both.
    /// </summary>
    public class ConversationListInput:BaseData
    {
        public int nextSeq { get; set; }
        public int count { get; set; }
    }

    /// <summary>
    /// Unlike CreateGroupInfo, this shape takes members as bare user IDs with no role.
    /// </summary>
    public class CreateGroupInput
    {
        public CreateGroupInput()
        {
            // Format "n" gives 32 hex digits with no hyphens or braces, so each new instance
            // starts with a unique group ID; assigning groupId afterwards replaces it.
            this.groupId = Guid.NewGuid().ToString("n");
        }

        public string groupType { get; set; }
        public string faceURL { get; set; }
        public string groupId { get; set; }
        /// <summary>
        /// 群聊名称
        /// </summary>
        public string groupName { get; set; }
        /// <summary>
        /// 此字段用于设置群简介
        /// </summary>
        public string introduction { get; set; }
        /// <summary>
        /// 添加成员用户ID
        /// </summary>
        public List<string> userIds { get; set; }
    }

    public class CreateGroupWithMemberListInput
    {
        public CreateGroupWithMemberListInput()
        {
            // Both members are created up front so callers can fill info and add to memberList
            // without null checks; the setters can still assign null.
            info = new CreateGroupInfo();
            memberList = new List<GroupMemberList>();
        }

        public CreateGroupInfo info { get; set; }
        public List<GroupMemberList> memberList { get; set; }
    }

    /// <summary>
    /// groupID is not generated here and stays null until set, unlike CreateGroupInput.
    /// </summary>
    public class CreateGroupInfo
    {
        public string groupID { get; set; }
        public string faceURL { get; set; }
        public string groupType { get; set; }
        public string groupName { get; set; }
        public string notification { get; set; }
        public string introduction { get; set; }
    }

    /// <summary>
    /// role uses the codes in its own summary, so a default instance is role 0.
    /// </summary>
    public class GroupMemberList
    {
        public string userID { get; set; }
        /// <summary>
        /// 0: 普通成员,1:群主,2:管理员,3:邀请中
        /// </summary>
        public int role { get; set; }
    }

    public class DeleteConversationInput: BaseData
    {
        public string conversationId { get; set; }
    }
    /// <summary>
    /// conversationType 1 is one-to-one and 2 is group, per its summary; other values are not
    /// checked here.
    /// </summary>
    public class DeleteMessageInput:BaseData
    {
        public string conversationId { get; set; }
        /// <summary>
        /// 会话类型：1 – 单人聊天；2 – 群聊。
        /// </summary>
        public int conversationType { get; set; }
        /// <summary>
        /// Messages are passed as whole SDK message models, not IDs.
        /// </summary>
        public List<LCTXIMMessageModel> messages { get; set; }
    }

    /// <summary>
    /// Several group IDs are queried in one call.
    /// </summary>
    public class GetGroupInfoInput:BaseData
    {
        public List<string> groupIDList { get; set; }
    }

    /// <summary>
    /// filter is a string, with no default, so a null value means no filter per its summary.
    /// </summary>
    public class GetGroupMemberListInput:BaseData
    {
        public string groupId { get; set; }
        /// <summary>
        /// 获取群成员筛选参数，默认不筛选，”admin”，返回管理员列表，“owner”，返回群主。
        ///0: 普通成员,1:群主,2:管理员,3:邀请中
        /// </summary>
        public string filter { get; set; }
        /// <summary>
        /// nextSeq is an int with no default, so an unset instance sends 0.
        /// </summary>
        public int nextSeq { get; set; }
    }

    public class GetUsersInfoInput:BaseData
    {
        /// <summary>
        /// An array here, where the other ID inputs in this file use List&lt;string&gt;.
        /// </summary>
        public string[] userIDList { get; set; }

    }

    public class GroupBaseInput : BaseData
    {
        public string groupId { get; set; }
    }

    public class ImReportAsReadInput:BaseData
    {
        /// <summary>
        /// 平台Id
        /// </summary>
        public string manageProductId { get; set; }
        public string userID { get; set; }
    }

    /// <summary>
    /// One group and many users per call; the outcome for each user comes back in
    /// InviteUserToGroupResultViewModel.
    /// </summary>
    public class InviteUserToGroupInput:BaseData
    {
        public string groupId { get; set; }
        public List<string> userList { get; set; }
    }

    public class InviteUserToGroupResultViewModel:BaseData
    {
        public List<InviteUserToGroupResultArgs> resultList { get; set; }
    }
    /// <summary>
    /// One row per invited user; result 0 is success, so a batch can partly succeed, for example
    /// two rows with results 0 and 1.
    /// </summary>
    public class InviteUserToGroupResultArgs
    {
        public string userID { get; set; }
        /// <summary>
        ///0	成功<br/>
        ///1	已经是群成员<br/>
        ///2	最大群成数超过限制<br/>
        ///大于	其它失败情况
        /// </summary>
        public int result { get; set; }
    }

    /// <summary>
    /// reason is optional text sent with the removal of every ID in memberList.
    /// </summary>
    public class KickGroupMemberInput:BaseData
    {
        public string groupId { get; set; }
        public List<string> memberList { get; set; }
        public string reason { get; set; }
    }

    public class KickGroupMemberResult: BaseData
    {
        public List<KickGroupMemberResultArgs> resultList { get; set; }
    }

    /// <summary>
    /// Rows are matched to users by userID, and result 0 means success.
    /// </summary>
    public class KickGroupMemberResultArgs
    {
        public string userID { get; set; }
        /// <summary>
        /// 操作结果：
        ///0：表示成功。
        ///1：成员已在群里。
        ///2：群人数已达到系统上限。
        ///大于0：其它失败情况。
        /// </summary>
        public int result { get; set; }
    }

    public class LocalGroupMessageInput:BaseData
    {
        public string groupID { get; set; }
        public int count { get; set; }
        /// <summary>
        /// lastMsg is typed object, so any shape is accepted; left null it marks the first page per
        /// the similar field in LocalHistoryMessageInput.
        /// </summary>
        public object lastMsg { get; set; }
    }

    /// <summary>
    /// Either conversationID or userID identifies the chat; this class does not say which wins when
    /// both are set.
    /// </summary>
    public class LocalHistoryMessageInput:BaseData
    {
        /// <summary>
        /// 会话ID
        /// </summary>
        public string conversationID { get; set; }
        /// <summary>
        /// 对方ID
        /// </summary>
        public string userID { get; set; }
        /// <summary>
        /// 拉取条数
        /// </summary>
        public int count { get; set; }
        /// <summary>
        /// 当前获取到的最后一条消息，传空表示第一次获取
        /// </summary>
        public object lastMsg { get; set; }
    }
    /// <summary>
    /// Same fields as LocalHistoryMessageInput but without BaseData.
    /// </summary>
    public class LocalMessageInput
    {
        public string conversationID { get; set; }
        /// <summary>
        /// 对方ID
        /// </summary>
        public string userID { get; set; }
        /// <summary>
        /// 拉取条数
        /// </summary>
        public int count { get; set; }
        /// <summary>
        /// 当前获取到的最后一条消息，传空表示第一次获取
        /// </summary>
        public object lastMsg { get; set; }
    }

    public class LocalUserInfoViewModel:BaseData
    {
        public string userId { get; set; }
        public string phone { get; set; }
        public string realName { get; set; }
        public string roleName { get; set; }
        public string code { get; set; }
    }

    /// <summary>
    /// type is an int whose values are not defined in this file.
    /// </summary>
    public class OpenChatFileInput
    {
        public int type { get; set; }
        public string fileUrl { get; set; }
    }
    /// <summary>
    /// isPinned false unpins, so one input both sets and clears the pin.
    /// </summary>
    public class PinConversationInput: BaseData
    {
        /// <summary>
        /// 要置顶的会话ID
        /// </summary>
        public string conversationId { get; set; }
        /// <summary>
        /// 是否置顶
        /// </summary>
        public bool isPinned { get; set; }
    }
    /// <summary>
    /// The message is plain text only; no message object is accepted.
    /// </summary>
    public class SendC2CMessageInput:BaseData
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        public string userID { get; set; }
        /// <summary>
        /// 消息内容（message对象已弃用 后续无法再进行发送操作）
        /// </summary>
        public string text { get; set; }
    }

    /// <summary>
    /// desc travels beside text for push display on the receiving side.
    /// </summary>
    public class SendCustomMessageInput:BaseData
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        public string userID { get; set; }
        /// <summary>
        /// 消息内容（message对象已弃用 后续无法再进行发送操作）
        /// </summary>
        public string text { get; set; }
        /// <summary>
        /// 消息描述，方便接收方第三方后台推送
        /// </summary>
        public string desc { get; set; }
    }
    public class SendGroupMessageInput:BaseData
    {
        public string groupID { get; set; }
        /// <summary>
        /// (message对象已弃用 后续无法再进行发送操作)
        /// </summary>
        public string text { get; set; }

    }
    /// <summary>
    /// One opt value is applied to every user in userIdList.
    /// </summary>
    public class SetC2CReceiveMessageOptInput:BaseData
    {
        /// <summary>
        /// 用户id
        /// </summary>
        public List<string> userIdList { get; set; }
        /// <summary>
        /// 消息选项: <br/>
        /// 0: 在线正常接收消息，离线时不会有推送通知<br/>
        /// 1: 不会接收到消息<br/>
        /// 2: 在线正常接收消息，离线时会有推送通知 <br/>
        /// 3: 从RESTAPI或第三方回调下发的在线消息
        /// </summary>
        public int opt { get; set; }
    }

    /// <summary>
    /// allMuted is bool? so null means leave muting unchanged, while false actively lifts it; the
    /// byte limits in the summaries are not enforced here.
    /// </summary>
    public class SetGroupInfoInput:BaseData
    {
        public string groupID { get; set; }
        /// <summary>
        /// 群聊名称，最大30字节，必须
        /// </summary>
        public string groupName { get; set; }
        /// <summary>
        /// 群公告，最大60字节
        /// </summary>
        public string notification { get; set; }
        /// <summary>
        /// 群简介，最大240 字节
        /// </summary>
        public string introduction { get; set; }
        /// <summary>
        /// 群头像，最大 240 字节
        /// </summary>
        public string faceUrl { get; set; }
        /// <summary>
        /// 设置全员禁言标识（不传时不修改）
        /// </summary>
        public bool? allMuted { get; set; }
    }

    /// <summary>
    /// Takes the same opt codes as SetC2CReceiveMessageOptInput, for one group.
    /// </summary>
    public class SetGroupReceiveMessageOptInput:BaseData
    {
        public string groupId { get; set; }
        /// <summary>
        /// 消息选项: <br/>
        /// 0: 在线正常接收消息，离线时不会有推送通知<br/>
        /// 1: 不会接收到消息<br/>
        /// 2: 在线正常接收消息，离线时会有推送通知 <br/>
        /// 3: 从RESTAPI或第三方回调下发的在线消息
        /// </summary>
        public int opt { get; set; }
    }
}
