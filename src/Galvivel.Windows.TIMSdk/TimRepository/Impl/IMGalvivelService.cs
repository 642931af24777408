/*
 * Implements the SDK event-callback interface by turning raw SDK callback data (entity lists or
 * JSON strings) into the application's LCTXIM models and raising the matching static delegate on
 * TimEventHelper. Callbacks that carry data first pass it through a private converter for
 * conversations, messages, user profiles, group info, member lists, joined groups or group tips,
 * and then invoke the delegate with the null-conditional operator, so nothing is raised when no
 * handler is attached. Most JSON converters read fixed field keys through Newtonsoft JToken
 * indexers and catch any parse error, returning an empty model or list instead; the invite and
 * delete member callbacks parse without a catch. Small switch helpers remap SDK enum and string
 * codes to application-side ints and strings. The class keeps no fields, so the only state shared
 * between callbacks is the set of delegates on TimEventHelper.
 */
using Galvivel.Windows.TIMSdk.EventHelper;
using Galvivel.Windows.TIMSdk.GalvivelModels;
using Galvivel.Windows.TIMSdk.TIMEntity.Callback;
using Galvivel.Windows.TIMSdk.TIMEntity.Friend;
using Galvivel.Windows.TIMSdk.TIMEntity.Group;
using Galvivel.Windows.TIMSdk.TIMEntity.Message;
using Galvivel.Windows.TIMSdk.TIMEntity.Message.Elem;
using Galvivel.Windows.TIMSdk.TIMEntity.UserProfile;
using Galvivel.Windows.TIMSdk.TIMEnum;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace Galvivel.Windows.TIMSdk.TimRepository.Impl
{
    /// <summary>
    /// IMSDK回调服务类：将SDK回调数据转换为业务模型并分发事件
    /// </summary>
    public class IMGalvivelService : ITimEventCallback
    {
        #region method

        /// <summary>
        /// ConvInfo转会话列表对象
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        private List<LCTXIMConversationModel> ConvertConversationList(List<ConvInfo> list)
        {
            // Builds a fresh output list with one model per ConvInfo, in input order, so an empty
            // input list gives an empty result.
            List<LCTXIMConversationModel> ConversationList = new List<LCTXIMConversationModel>();
            foreach (var item in list)
            {
                // showName falls back to the conversation id when the chosen name is null. For
                // example, a C2C conversation "u1" whose last message came from u1 with no
                // nickname in the profile gets showName "u1". faceUrl is null when the last
                // message is self-sent or missing. userId, groupId and groupName are filled only
                // for the matching conversation type, so a C2C model has null group fields and a
                // group model has a null userId. lastMessage goes through ConvertToMessage only
                // when a last message exists.
                LCTXIMConversationModel model = new LCTXIMConversationModel
                {
                    type = (int)item.Conv_Type,
                    conversationId = item.Conv_Id,
                    userId = item.Conv_Type == TIMConvType.kTIMConv_C2C ? item.Conv_Id : null,
                    groupId = item.Conv_Type == TIMConvType.kTIMConv_Group ? item.Conv_Id : null,
                    groupName = item.Conv_Type == TIMConvType.kTIMConv_Group ? item.Conv_Show_Name : null,
                    // 最后一条消息是自己发的：发送者资料是自己的，名称取会话展示名称
                    showName = (item.Conv_Last_Msg?.Message_Is_From_Self == true ? item.Conv_Show_Name : item.Conv_Last_Msg?.Message_Sender_Profile?.User_Profile_Nick_Name) ?? item.Conv_Id,
                    faceUrl = item.Conv_Last_Msg?.Message_Is_From_Self == true ? null : item.Conv_Last_Msg?.Message_Sender_Profile?.User_Profile_Face_Url,
                    unreadCount = item.Conv_Unread_Num,
                    isPinned = item.Conv_Is_Pinned,
                    lastMessage = item.Conv_Last_Msg != null ? ConvertToMessage(item.Conv_Last_Msg) : null,
                    recvOpt = item.Conv_Recv_Opt,
                };
                // For group conversations, this overrides the showName computed above with
                // Conv_Show_Name, whoever sent the last message, and it can leave showName null.
                // groupType is set to an empty string here, not mapped through GetGroupType.
                if (item.Conv_Type == TIMConvType.kTIMConv_Group)
                {
                    model.groupType = string.Empty;
                    model.showName = item.Conv_Show_Name;
                }
                // The model is added whatever its type, so conversation types other than C2C and
                // group pass through with both userId and groupId null.
                ConversationList.Add(model);
            }
            return ConversationList;
        }

        /// <summary>
        /// Message转会话对象
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        private LCTXIMMessageModel ConvertToMessage(TIMEntity.Message.Message msg)
        {
            // Sender fields use null-conditional access, so a message without a sender profile or
            // group member info leaves nameCard, faceUrl, nickName and friendRemark null instead
            // of throwing. groupId receives the conversation id for every conversation type,
            // including C2C.
            var model = new LCTXIMMessageModel
            {
                msgId = msg.message_msg_id,
                timestamp = msg.Message_Server_Time,
                sender = msg.Message_Sender,
                nameCard = msg.Message_Sender_Group_Member_Info?.Group_Member_Info_Name_Card,
                faceUrl = msg.Message_Sender_Profile?.User_Profile_Face_Url,
                groupId = msg.Message_Conv_Id,
                isSelf = msg.Message_Is_From_Self,
                isRead = msg.Message_Is_Read,
                isPeerRead = msg.Message_Is_Peer_Read,
                seq = msg.Message_Seq,
                status = (int)msg.Message_Status,
                nickName = msg.Message_Sender_Profile?.User_Profile_Nick_Name,
                friendRemark = msg.Message_Sender_Profile?.User_Profile_Nick_Name,
                uniqueId = msg.Message_Unique_Id,
                Message_Conv_Type = msg.Message_Conv_Type
            };

            // For C2C messages, the conversation id doubles as userId. For a group message whose
            // first element is a group tip, nickName and friendRemark are replaced by the group
            // name carried in that tip, so these models carry the group name instead of the
            // sender's nickname.
            if (msg.Message_Conv_Type == TIMConvType.kTIMConv_C2C)
            {
                model.userId = msg.Message_Conv_Id;
            }
            else if (msg.Message_Conv_Type == TIMConvType.kTIMConv_Group && msg.Message_Elem_Array.Count > 0 &&msg.Message_Elem_Array[0].Elem_Type == TIMElemType.kTIMElem_GroupTips)
            {
                // The cast depends on Elem_Type matching the concrete element subclass. An element
                // that reports kTIMElem_GroupTips but is not a GroupTipsElem would throw
                // InvalidCastException.
                GroupTipsElem tipsElem = (GroupTipsElem)msg.Message_Elem_Array[0];
                model.nickName = tipsElem.Group_Tips_Elem_Group_Name;
                model.friendRemark = tipsElem.Group_Tips_Elem_Group_Name;
            }

            // Only the first element's type decides elemType and which element model is filled. An
            // empty element array leaves elemType at its default and every element model null.
            if (msg.Message_Elem_Array.Count > 0)
            {
                if (msg.Message_Elem_Array[0].Elem_Type == TIMElemType.kTIMElem_Text)
                {
                    // Concatenates the text of every element in the message, not just the first.
                    // Non-text elements become null through the as-cast, and appending null to a
                    // string leaves it unchanged. For example, [Text "Hi", Image, Text "!"] gives
                    // "Hi!".
                    string text = "";
                    foreach (Elem item in msg.Message_Elem_Array)
                    {
                        text += (item as TextElem)?.Text_Elem_Content;
                    }
                    model.textElem = new LCTXIMTextElemModel { text = text };
                    // elemType 1 marks a text message here, 2 marks custom, and 9 covers group
                    // tips and every other first-element type.
                    model.elemType = 1;
                }
                else if (msg.Message_Elem_Array[0].Elem_Type == TIMElemType.kTIMElem_Custom)
                {
                    // Only the first custom element is mapped. Its data, desc and extension are
                    // copied across as they are.
                    CustomElem customElem = (CustomElem)msg.Message_Elem_Array[0];
                    model.customElem = new LCTXIMCustomElemModel
                    {
                        data = customElem.Custom_Elem_Data,
                        desc = customElem.Custom_Elem_Desc,
                        extension = customElem.Custom_Elem_Ext
                    };
                    model.elemType = 2;
                }
                else if (msg.Message_Elem_Array[0].Elem_Type == TIMElemType.kTIMElem_GroupTips)
                {
                    // The tip type goes through GetGroupTipType, so kTIMGroupTip_Kick becomes 4.
                    // opMember is built only when the tip carries operator info, and then holds
                    // just the operator's id and nickname.
                    GroupTipsElem tipsElem = (GroupTipsElem)msg.Message_Elem_Array[0];
                    model.groupTipsElem = new LZTXIMGroupTipsElemModel
                    {
                        type = GetGroupTipType(tipsElem.Group_Tips_Elem_Tip_Type),
                        groupId = tipsElem.Group_Tips_Elem_Group_Id,
                        opMember = tipsElem.Group_Tips_Elem_Op_User_Info == null ? null : new LCTXIMGroupMemberInfoModel
                        {
                            userId = tipsElem.Group_Tips_Elem_Op_User_Info.User_Profile_Identifier,
                            nickName = tipsElem.Group_Tips_Elem_Op_User_Info.User_Profile_Nick_Name
                        }
                    };
                    // A first element that is not text, custom or group tip also gets elemType 9,
                    // but no element model is filled for it.
                    model.elemType = 9;
                }
                else { model.elemType = 9; }
            }
            return model;
        }

        /// <summary>
        /// List<Message>转列表对象
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        private List<LCTXIMMessageModel> ConvertToMessageList(List<TIMEntity.Message.Message> message)
        {
            // Null entries are skipped, so the output can be shorter than the input; otherwise
            // order is kept. For example, [m1, null, m2] yields two models.
            List<LCTXIMMessageModel> messageList = new List<LCTXIMMessageModel>();
            foreach (var msg in message)
            {
                if (msg != null)
                {
                    messageList.Add(ConvertToMessage(msg));
                }
            }
            return messageList;
        }

        /// <summary>
        /// List<UserProfile>转列表对象
        /// </summary>
        /// <param name="userProfiles"></param>
        /// <returns></returns>
        private List<LCTXIMUserInfoModel> ConvertToUserInfos(List<UserProfile> userProfiles)
        {
            // Maps profiles one-to-one in input order. Gender and add-permission enums are cast to
            // their underlying integer values, and no remapping is applied.
            List<LCTXIMUserInfoModel> messageList = new List<LCTXIMUserInfoModel>();
            foreach (var item in userProfiles)
            {
                LCTXIMUserInfoModel model = new LCTXIMUserInfoModel
                {
                    userId = item.User_Profile_Identifier,
                    nickName = item.User_Profile_Nick_Name,
                    faceUrl = item.User_Profile_Face_Url,
                    selfSignature = item.User_Profile_Self_Signature,
                    gender = (int)item.User_Profile_Gender,
                    allowType = (int)item.User_Profile_Add_Permission,
                };
                messageList.Add(model);
            }
            return messageList;
        }

        /// <summary>
        /// 解析数据转群聊信息列表对象
        /// </summary>
        /// <param name="jsonString"></param>
        /// <returns></returns>
        private List<LCTXIMGroupInfoResultModel> ConvertGroupsInfoList(string jsonString)
        {
            // Expects a JSON array with one entry per requested group. Each entry's result code
            // and description are copied, and its nested info object is flattened into an
            // LCTXIMGroupInfoModel.
            List<LCTXIMGroupInfoResultModel> groupInfoResultList = new List<LCTXIMGroupInfoResultModel>();
            try
            {
                // Any failure lands in the catch, which discards entries already parsed. Failures
                // include a root that is not an array (invalid cast), a missing key (the indexer
                // returns null and ToString throws) and a value Convert cannot parse.
                JArray jsonArray = (JArray)JsonConvert.DeserializeObject(jsonString);
                foreach (JToken jsonObject in jsonArray)
                {
                    LCTXIMGroupInfoResultModel groupInfoResult = new LCTXIMGroupInfoResultModel
                    {
                        resultCode = Convert.ToInt32(jsonObject["get_groups_info_result_code"]),
                        resultMsg = jsonObject["get_groups_info_result_desc"].ToString(),
                    };

                    JToken info = jsonObject["get_groups_info_result_info"];

                    // Time fields get "000" appended to their digit string before parsing, which
                    // multiplies them by 1000, so "1234" becomes 1234000. This applies to
                    // createTime, lastInfoTime, lastMessageTime and jointime. recvOpt is fixed at
                    // 3 rather than read from the JSON. role and jointime come from the nested
                    // self-info object through GetGroupRole.
                    groupInfoResult.info = new LCTXIMGroupInfoModel
                    {
                        groupId = info["group_base_info_group_id"].ToString(),
                        groupType = GetGroupType(info["group_detail_info_group_type"].ToString()),
                        groupName = info["group_detail_info_group_name"].ToString(),
                        notification = info["group_detail_info_notification"].ToString(),
                        introduction = info["group_detail_info_introduction"].ToString(),
                        faceUrl = info["group_base_info_face_url"].ToString(),
                        allMuted = Convert.ToBoolean(info["group_detail_info_is_shutup_all"].ToString()),
                        owner = info["group_detail_info_owner_identifier"].ToString(),
                        createTime = Convert.ToInt64(info["group_detail_info_create_time"].ToString() + "000"),
                        groupAddOpt = Convert.ToInt32(info["group_detail_info_add_option"].ToString()),
                        lastInfoTime = Convert.ToInt64(info["group_detail_info_last_info_time"].ToString() + "000"),
                        lastMessageTime = Convert.ToInt64(info["group_detail_info_last_msg_time"].ToString() + "000"),
                        memberCount = Convert.ToInt32(info["group_detail_info_member_num"].ToString()),
                        onlineCount = Convert.ToInt32(info["group_detail_info_online_member_num"].ToString()),
                        memberMaxCount = Convert.ToInt32(info["group_detail_info_max_member_num"].ToString()),
                        recvOpt = 3,
                        role = GetGroupRole(info["group_base_info_self_info"]["group_self_info_role"].ToString()),
                        muteUntil = Convert.ToBoolean(info["group_base_info_is_shutup_all"].ToString()),
                        jointime = Convert.ToInt64(info["group_base_info_self_info"]["group_self_info_join_time"].ToString() + "000")
                    };
                    // Entries are added in array order, so the result lines up with the input
                    // entries.
                    groupInfoResultList.Add(groupInfoResult);
                }
                return groupInfoResultList;
            }
            catch (Exception ex)
            {
                // Only the exception message is written, to the console. The caller still receives
                // a list, never null.
                Console.WriteLine(ex.Message);
                return new List<LCTXIMGroupInfoResultModel>();
            }
        }

        /// <summary>
        /// 解析数据转群聊信息对象
        /// </summary>
        /// <param name="jsonString"></param>
        /// <returns></returns>
        private LCTXIMGroupInfoModel ConvertToSetGroupInfo(string jsonString)
        {
            // Starts from a default model, so null or empty input skips parsing and returns this
            // object unchanged.
            LCTXIMGroupInfoModel groupInfo = new LCTXIMGroupInfoModel();
            try
            {
                if (!string.IsNullOrEmpty(jsonString))//判断进来部分部分值为空的情况,api 不会报 invalid data异常
                {
                    // Expects a single JSON object with the same keys as an info entry in
                    // ConvertGroupsInfoList, mapped the same way: "000" suffix on times, recvOpt
                    // fixed at 3, and role and join time taken from the nested self info.
                    JObject jsonObject = (JObject)JsonConvert.DeserializeObject(jsonString);
                    groupInfo = new LCTXIMGroupInfoModel
                    {
                        groupId = jsonObject["group_base_info_group_id"].ToString(),
                        groupType = GetGroupType(jsonObject["group_detail_info_group_type"].ToString()),
                        groupName = jsonObject["group_detail_info_group_name"].ToString(),
                        notification = jsonObject["group_detail_info_notification"].ToString(),
                        introduction = jsonObject["group_detail_info_introduction"].ToString(),
                        faceUrl = jsonObject["group_base_info_face_url"].ToString(),
                        allMuted = Convert.ToBoolean(jsonObject["group_detail_info_is_shutup_all"].ToString()),
                        owner = jsonObject["group_detail_info_owner_identifier"].ToString(),
                        createTime = Convert.ToInt64(jsonObject["group_detail_info_create_time"].ToString() + "000"),
                        groupAddOpt = Convert.ToInt32(jsonObject["group_detail_info_add_option"].ToString()),
                        lastInfoTime = Convert.ToInt64(jsonObject["group_detail_info_last_info_time"].ToString() + "000"),
                        lastMessageTime = Convert.ToInt64(jsonObject["group_detail_info_last_msg_time"].ToString() + "000"),
                        memberCount = Convert.ToInt32(jsonObject["group_detail_info_member_num"].ToString()),
                        onlineCount = Convert.ToInt32(jsonObject["group_detail_info_online_member_num"].ToString()),
                        memberMaxCount = Convert.ToInt32(jsonObject["group_detail_info_max_member_num"].ToString()),
                        recvOpt = 3,
                        role = GetGroupRole(jsonObject["group_base_info_self_info"]["group_self_info_role"].ToString()),
                        muteUntil = Convert.ToBoolean(jsonObject["group_base_info_is_shutup_all"].ToString()),
                        jointime = Convert.ToInt64(jsonObject["group_base_info_self_info"]["group_self_info_join_time"].ToString() + "000")
                    };
                }
                return groupInfo;
            }
            catch (Exception ex)
            {
                // On any parse error, a new empty model is returned instead of the partly filled
                // one, so callers never receive null.
                System.Diagnostics.Trace.WriteLine(ex.Message);
                return new LCTXIMGroupInfoModel();
            }
        }

        /// <summary>
        /// 解析数据转群列表对象
        /// </summary>
        /// <param name="jsonString"></param>
        /// <returns></returns>
        private LCTXIMGroupMemberListModel ConvertToGroupMemberList(string jsonString)
        {
            // nextSeq is read before any member is parsed, so a missing next-seq key fails the
            // whole call and leaves an empty member list.
            LCTXIMGroupMemberListModel GroupMemberList = new LCTXIMGroupMemberListModel();
            try
            {
                JObject jsonObject = (JObject)JsonConvert.DeserializeObject(jsonString);
                GroupMemberList.nextSeq = Convert.ToInt32(jsonObject["group_get_member_info_list_result_next_seq"].ToString());
                // Each member's shutup time is parsed as it is, while joinTime gets the "000"
                // suffix. Only joinTime is scaled by 1000; for example, join time "50" becomes
                // 50000.
                foreach (JToken info in jsonObject["group_get_member_info_list_result_info_array"])
                {
                    LCTXIMGroupMemberInfoModel model = new LCTXIMGroupMemberInfoModel
                    {
                        userId = info["group_member_info_identifier"].ToString(),
                        nickName = info["group_member_info_nick_name"].ToString(),
                        friendRemark = info["group_member_info_friend_remark"].ToString(),
                        nameCard = info["group_member_info_name_card"].ToString(),
                        faceUrl = info["group_member_info_face_url"].ToString(),
                        role = GetGroupRole(info["group_member_info_member_role"].ToString()),
                        muteUntil = Convert.ToInt64(info["group_member_info_shutup_time"].ToString()),
                        joinTime = Convert.ToInt64(info["group_member_info_join_time"].ToString() + "000")
                    };
                    // list is not assigned in this method, so the adds depend on the model's
                    // constructor having created it.
                    GroupMemberList.list.Add(model);
                }
                return GroupMemberList;
            }
            catch (Exception ex)
            {
                // Members parsed before the failure are discarded; a new empty model is returned
                // instead.
                System.Diagnostics.Trace.WriteLine(ex.Message);
                return new LCTXIMGroupMemberListModel();
            }
        }

        /// <summary>
        /// 解析数据转已加入群列表对象
        /// </summary>
        /// <param name="jsonString"></param>
        /// <returns></returns>
        private List<LCTXIMGroupInfoModel> ConvertJoinedGroupList(string jsonString)
        {
            List<LCTXIMGroupInfoModel> groupList = new List<LCTXIMGroupInfoModel>();
            try
            {
                // Expects a JSON array of base-info entries. Unlike the detail parsers, recvOpt is
                // read from the message flag, and only base fields are filled, so owner, counts
                // and detail times stay at their defaults.
                foreach (JToken info in (JArray)JsonConvert.DeserializeObject(jsonString))
                {
                    groupList.Add(new LCTXIMGroupInfoModel
                    {
                        groupId = info["group_base_info_group_id"].ToString(),
                        groupName = info["group_base_info_group_name"].ToString(),
                        groupType = GetGroupType(info["group_base_info_group_type"].ToString()),
                        faceUrl = info["group_base_info_face_url"].ToString(),
                        allMuted = Convert.ToBoolean(info["group_base_info_is_shutup_all"].ToString()),
                        recvOpt = Convert.ToInt32(info["group_base_info_msg_flag"].ToString()),
                        role = GetGroupRole(info["group_base_info_self_info"]["group_self_info_role"].ToString()),
                        jointime = Convert.ToInt64(info["group_base_info_self_info"]["group_self_info_join_time"].ToString() + "000")
                    });
                }
                // A successful parse of an empty array returns an empty list, the same as the
                // failure path.
                return groupList;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
                return new List<LCTXIMGroupInfoModel>();
            }
        }

        /// <summary>
        /// 解析群提示消息转群提示对象
        /// </summary>
        /// <param name="jsonString"></param>
        /// <returns></returns>
        private LCTXIMGroupTipsModel ConvertToGroupTips(string jsonString)
        {
            // Deserializes the JSON straight into the SDK's GroupTipsElem type; no JSON keys are
            // read by hand here.
            var groupTipsElem = JsonConvert.DeserializeObject<GroupTipsElem>(jsonString);

            // Only invite and quit tips with operator info pass; the type pattern also rules out
            // null operator info. In this model invite is 1 and quit is 2, while GetGroupTipType
            // gives 3 for quit, so the two tip models use separate codes.
            if (groupTipsElem != null && groupTipsElem.Group_Tips_Elem_Op_User_Info is UserProfile s &&
                (groupTipsElem.Group_Tips_Elem_Tip_Type == TIMGroupTipType.kTIMGroupTip_Invite ||
                groupTipsElem.Group_Tips_Elem_Tip_Type == TIMGroupTipType.kTIMGroupTip_Quit))
            {
                return new LCTXIMGroupTipsModel
                {
                    groupId = groupTipsElem.Group_Tips_Elem_Group_Id,
                    type = groupTipsElem.Group_Tips_Elem_Tip_Type == TIMGroupTipType.kTIMGroupTip_Invite ? 1 : 2,
                    userId = s.User_Profile_Identifier,
                    userName = s.User_Profile_Nick_Name
                };
            }
            // Every other case returns null: other tip types, missing operator info, or JSON that
            // deserializes to null. GroupTipEventNotice treats null as nothing to raise.
            return null;

        }

        /// <summary>
        /// SDK群提示消息转自定义群提示消息
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private int GetGroupTipType(TIMGroupTipType type)
        {
            // 转换为自定义类型类型
            switch (type)
            {
                // Maps SDK tip types to application codes. Code 2 is never produced here, and any
                // unlisted type falls to 0, the same as kTIMGroupTip_None.
                case TIMGroupTipType.kTIMGroupTip_None:
                    return 0;
                case TIMGroupTipType.kTIMGroupTip_Invite:
                    return 1;
                case TIMGroupTipType.kTIMGroupTip_Quit:
                    return 3;
                case TIMGroupTipType.kTIMGroupTip_Kick:
                    return 4;
                case TIMGroupTipType.kTIMGroupTip_SetAdmin:
                    return 5;
                case TIMGroupTipType.kTIMGroupTip_CancelAdmin:
                    return 6;
                case TIMGroupTipType.kTIMGroupTip_GroupInfoChange:
                    return 7;
                case TIMGroupTipType.kTIMGroupTip_MemberInfoChange:
                    return 8;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// SDK/相关服务器群成员角色转业务侧群成员角色
        /// </summary>
        /// <param name="groupRole"></param>
        /// <returns></returns>
        private int GetGroupRole(string groupRole)
        {
            // Role strings "0" to "3" map to 0, 200, 300 and 400. Anything else, including null,
            // since a null string goes to the default case, gives 200, the same as "1".
            switch (groupRole)
            {
                case "0": return 0;
                case "1": return 200;
                case "2": return 300;
                case "3": return 400;
                default: return 200;
            }
        }

        /// <summary>
        /// SDK/相关服务器群类型转业务侧群类型
        /// </summary>
        /// <param name="groupType"></param>
        /// <returns></returns>
        private string GetGroupType(string groupType)
        {
            // "0" maps to "Public", "1" to "Work" and "4" to "AVChatRoom". Every other code, for
            // example "2", falls to "Work".
            switch (groupType)
            {
                case "0": return "Public";
                case "1": return "Work";
                case "4": return "AVChatRoom";
                default: return "Work";
            }
        }

        #endregion method

        #region ITimEventCallback
        /// <summary>
        /// IM登陆回调
        /// </summary>
        /// <param name="result">result</param>
        public void OnTIMLoginCallback(TimResultModel result)
        {
            // The login result is passed through unchanged and dropped when no handler is
            // attached.
            TimEventHelper.TimLoginCallback?.Invoke(result);
        }

        /// <summary>
        /// 网络状态发生改变回调
        /// </summary>
        /// <param name="status">status</param>
        public void OnNetworkStatusChanged(TIMNetworkStatus status)
        {
            // The network status enum is forwarded without conversion.
            TimEventHelper.TimNetworkStatusChanged?.Invoke(status);
        }

        /// <summary>
        /// 被踢下线回调
        /// </summary>
        public void OnTIMKickedOfflineNotifyEvent()
        {
            // Carries no data; subscribers learn only that the event occurred.
            TimEventHelper.TimKickedOfflineNotifyEvent?.Invoke();
        }

        /// <summary>
        /// UserSig过期回调
        /// </summary>
        public void OnTIMUserSigExpiredCallbackEvent()
        {
            // Carries no data, like the kicked-offline notification.
            TimEventHelper.TIMUserSigExpiredCallbackEvent?.Invoke();
        }

        /// <summary>
        /// 新的会话通知回调
        /// </summary>
        /// <param name="result"></param>
        /// <param name="list"></param>
        public void OnNewConvNotify(TIMConvEvent result, List<ConvInfo> list)
        {
            // Conversion runs before the null-conditional invoke, so it happens even when nothing
            // subscribes to TimNewConvNotify.
            List<LCTXIMConversationModel> ConversationList = ConvertConversationList(list);
            TimEventHelper.TimNewConvNotify?.Invoke(result, ConversationList);
        }

        /// <summary>
        /// 获取会话列表
        /// </summary>
        /// <param name="list"></param>
        /// <param name="commandId"></param>
        public void OnLocalConvList(List<ConvInfo> list, int commandId)
        {
            // commandId is passed back unchanged next to the converted list.
            List<LCTXIMConversationModel> ConversationList = ConvertConversationList(list);
            TimEventHelper.TimLocalConvList?.Invoke(ConversationList, commandId);
        }

        /// <summary>
        /// 创建会话回调
        /// </summary>
        /// <param name="timResultModel"></param>
        /// <param name="convInfo"></param>
        public void OnIMConvCreateCallBack(TimResultModel timResultModel, ConvInfo convInfo)
        {
        }

        /// <summary>
        /// 删除会话
        /// </summary>
        /// <param name="commandId"></param>
        public void DeletConvCallback(int commandId)
        {
            // Only the command id is forwarded; no conversion is involved.
            TimEventHelper.TimDeleteConvCallback?.Invoke(commandId);
        }

        /// <summary>
        /// 发送消息回调
        /// </summary>
        /// <param name="result"></param>
        /// <param name="message"></param>
        public void OnTIMSendMsg(TimResultModel result, List<TIMEntity.Message.Message> message)
        {
            // Null messages are dropped by ConvertToMessageList; the result model is forwarded
            // unchanged.
            List<LCTXIMMessageModel> MessagesList = ConvertToMessageList(message);
            TimEventHelper.TimSendMsg?.Invoke(result, MessagesList);
        }

        /// <summary>
        /// 收到新消息
        /// </summary>
        /// <param name="commandId"></param>
        /// <param name="messInfo"></param>
        public void OnTIMRecvNewMsg(int commandId, List<TIMEntity.Message.Message> messInfo)
        {
            // This delegate takes commandId first and the list second, unlike the history
            // callback, which passes the result first.
            List<LCTXIMMessageModel> MessageList = ConvertToMessageList(messInfo);
            TimEventHelper.TimRecvNewMsg?.Invoke(commandId, MessageList);
        }

        /// <summary>
        /// 获取历史消息
        /// </summary>
        /// <param name="result"></param>
        /// <param name="messInfo"></param>
        public void OnTIMMsgGetMsgList(TimResultModel result, List<TIMEntity.Message.Message> messInfo)
        {
            // History messages go through the same conversion as new and sent messages, so
            // elemType rules match across all three.
            List<LCTXIMMessageModel> MessageList = ConvertToMessageList(messInfo);
            TimEventHelper.TimMsgGetMsgList?.Invoke(result, MessageList);
        }

        /// <summary>
        /// 删除指定的消息回调
        /// </summary>
        /// <param name="result"></param>
        /// <param name="message"></param>
        public void OnTIMMsgListDelete(TimResultModel result, string message)
        {
            // The message string is forwarded raw, without any parsing.
            TimEventHelper.TIMMsgListDelete?.Invoke(result, message);
        }

        /// <summary>
        /// 获取用户列表信息
        /// </summary>
        /// <param name="userProfiles"></param>
        /// <param name="commandId"></param>
        public void GetUserProfileList(List<UserProfile> userProfiles, int commandId)
        {
            // The delegate receives (commandId, list), the reverse of this method's parameter
            // order.
            List<LCTXIMUserInfoModel> userInfos = ConvertToUserInfos(userProfiles);
            TimEventHelper.TimGetUserProfileList?.Invoke(commandId, userInfos);
        }

        /// <summary>
        /// 创建群聊回调
        /// </summary>
        /// <param name="result"></param>
        /// <param name="message"></param>
        public void CreateGroupCallback(TimResultModel result, TimCreateGroupResult message)
        {
            // The SDK create-group result object is forwarded as it is, without conversion.
            TimEventHelper.TimCreateGroupCallback?.Invoke(result, message);
        }

        /// <summary>
        /// 获取群聊信息回调
        /// </summary>
        /// <param name="json_params"></param>
        /// <param name="commandId"></param>
        public void GetGroupGetGroupInfoList(string json_params, int commandId)
        {
            // Removes NUL characters from the string before parsing so they do not reach the JSON
            // parser. A null json_params throws here, outside the converter's try block.
            json_params = json_params.Replace("\0", "");
            List<LCTXIMGroupInfoResultModel> groupInfoList = ConvertGroupsInfoList(json_params);
            TimEventHelper.TimGetGroupInfoList?.Invoke(groupInfoList, commandId);
        }

        /// <summary>
        /// 退出群聊回调
        /// </summary>
        /// <param name="commandId"></param>
        public void QuitGroupCallback(int commandId)
        {
            // Only the command id is forwarded.
            TimEventHelper.TimQuitGroupCallback?.Invoke(commandId);
        }

        /// <summary>
        /// 设置群聊信息回调
        /// </summary>
        /// <param name="json_params"></param>
        /// <param name="commandId"></param>
        public void SetGroupAttribute(string json_params, int commandId)
        {
            // Null or empty JSON yields a default model, not a skipped event, so an attached
            // handler is still called.
            LCTXIMGroupInfoModel groupInfoModel = ConvertToSetGroupInfo(json_params);
            TimEventHelper.TimSetGroupAttribute?.Invoke(groupInfoModel, commandId);
        }

        /// <summary>
        /// 获取群成员列表回调
        /// </summary>
        /// <param name="json_params"></param>
        /// <param name="commandId"></param>
        public void GetGroupMemberList(string json_params, int commandId)
        {
            // A parse failure yields an empty model with no members, which is passed on like a
            // real result.
            LCTXIMGroupMemberListModel GroupMemberList = ConvertToGroupMemberList(json_params);
            TimEventHelper.TimGetGroupMemberList?.Invoke(GroupMemberList, commandId);
        }

        /// <summary>
        /// 修改群聊回调
        /// </summary>
        /// <param name="json_params"></param>
        /// <param name="id"></param>
        public void GroupModifyGroupInfo(string json_params, int id)
        {
            // Uses the same parser as SetGroupAttribute, so the modify notification is expected to
            // carry a full group info object with detail and self-info keys.
            LCTXIMGroupInfoModel group = ConvertToSetGroupInfo(json_params);
            TimEventHelper.GroupModifyGroupInfo?.Invoke(group, id);
        }

        /// <summary>
        /// 邀请用户进群回调
        /// </summary>
        /// <param name="json_params"></param>
        /// <param name="groupId"></param>
        /// <param name="commandId"></param>
        public void GroupInviteMemberCallback(string json_params, string groupId, int commandId)
        {
            // Unlike the group parsers, this has no try/catch. Malformed JSON, a root that is not
            // an array, or a missing identifier key throws out of the callback, and the event is
            // not raised. A missing result key gives 0, because Convert.ToInt32 returns 0 for
            // null.
            var model = new LCTXIMGroupInviteUserModel();
            model.resultList = new List<LCTXIMGroupInviteUserModelInfo>();
            model.groupId = groupId;
            foreach (JToken jsonObject in (JArray)JsonConvert.DeserializeObject(json_params))
            {
                LCTXIMGroupInviteUserModelInfo result = new LCTXIMGroupInviteUserModelInfo
                {
                    userID = jsonObject["group_invite_member_result_identifier"].ToString(),
                    result = Convert.ToInt32(jsonObject["group_invite_member_result_result"])
                };
                model.resultList.Add(result);
            }
            TimEventHelper.TimGroupInviteUserToGroup?.Invoke(model, commandId);
        }

        /// <summary>
        /// 删除群成员回调
        /// </summary>
        /// <param name="json_params"></param>
        /// <param name="groupId"></param>
        /// <param name="commandId"></param>
        public void GroupDeleteMemberCallback(string json_params, string groupId, int commandId)
        {
            // Mirrors GroupInviteMemberCallback with the delete-member result keys, including the
            // lack of a try/catch and 0 for a missing result.
            var model = new LCTXIMGroupDeleteUserModel();
            model.resultList = new List<LCTXIMGroupDeleteUserModelInfo>();
            model.groupId = groupId;
            foreach (JToken jsonObject in (JArray)JsonConvert.DeserializeObject(json_params))
            {
                LCTXIMGroupDeleteUserModelInfo result = new LCTXIMGroupDeleteUserModelInfo
                {
                    userID = jsonObject["group_delete_member_result_identifier"].ToString(),
                    result = Convert.ToInt32(jsonObject["group_delete_member_result_result"])
                };
                model.resultList.Add(result);
            }
            TimEventHelper.TimGroupDeleteUserToGroup?.Invoke(model, commandId);
        }

        /// <summary>
        /// 接收群系统消息通知
        /// </summary>
        /// <param name="json_params"></param>
        public void GroupTipEventNotice(string json_params)
        {
            // The event fires only for invite and quit tips that include operator info; every
            // other tip is silently dropped.
            LCTXIMGroupTipsModel model = ConvertToGroupTips(json_params);
            if (model != null)
            {
                TimEventHelper.TimGroupTipEventNotice?.Invoke(model);
            }
        }

        /// <summary>
        /// 返回指定好友资料信息
        /// </summary>
        /// <param name="friendProfiles"></param>
        public void OnTIMFriendshipGetFriendProfileList(List<FriendProfile> friendProfiles)
        {
        }

        /// <summary>
        /// 返回好友申请列表
        /// </summary>
        /// <param name="pendencyPage"></param>
        public void OnTIMFriendshipGetPendencyList(PendencyPage pendencyPage)
        {
        }

        public void DownloadComplate(long messgaeUniqueId, TIMDownloadType paramId, string convId)
        {
        }

        /// <summary>
        /// 调用失败回调
        /// </summary>
        /// <param name="code"></param>
        /// <param name="message"></param>
        /// <param name="commandId"></param>
        public void OnTimCallFailed(uint code, string message, int commandId)
        {
            // Wraps the raw failure fields into a TimResultModel so both overloads raise
            // TimCallFailed with the same model shape.
            var result = new TimResultModel
            {
                code = code,
                desc = message,
                commandId = commandId
            };
            OnTimCallFailed(result);
        }

        /// <summary>
        /// 调用失败回调
        /// </summary>
        /// <param name="result"></param>
        public void OnTimCallFailed(TimResultModel result)
        {
            // Both failure paths end here, so subscribers handle failures through a single
            // delegate.
            TimEventHelper.TimCallFailed?.Invoke(result);
        }

        /// <summary>
        /// 置顶会话回调
        /// </summary>
        /// <param name="result"></param>
        /// <param name="commandId"></param>
        public void OnTIMConvPinConversationCallback(TimResultModel result, int commandId)
        {
            // Raises TIMConvPinConversation with the result model as received.
            TimEventHelper.TIMConvPinConversation?.Invoke(result);
        }

        /// <summary>
        /// 设置C2C会话消息接收选项回调
        /// </summary>
        /// <param name="result"></param>
        /// <param name="commandId"></param>
        public void OnTIMMsgSetC2CReceiveMessageOptCallback(TimResultModel result, int commandId)
        {
            // Same pattern as the group option and unread-count callbacks: the result is passed on
            // unchanged.
            TimEventHelper.TIMMsgSetC2CReceiveMessageOpt?.Invoke(result);
        }

        /// <summary>
        /// 设置群聊会话消息接收选项回调
        /// </summary>
        /// <param name="result"></param>
        /// <param name="commandId"></param>
        public void OnTIMMsgSetGroupReceiveMessageOptCallback(TimResultModel result, int commandId)
        {
            TimEventHelper.TIMMsgSetGroupReceiveMessageOpt?.Invoke(result);
        }

        /// <summary>
        /// 清空会话未读消息数回调
        /// </summary>
        /// <param name="result"></param>
        /// <param name="commandId"></param>
        public void OnTIMConvCleanConversationUnreadMessageCountCallback(TimResultModel result, int commandId)
        {
            // The result is forwarded without conversion.
            TimEventHelper.TIMConvCleanConversationUnreadMessageCount?.Invoke(result);
        }

        /// <summary>
        /// 获取已加入群列表回调
        /// </summary>
        /// <param name="json_params"></param>
        /// <param name="commandId"></param>
        public void GetJoinedGroupList(string json_params, int commandId)
        {
            // A parse error gives an empty list, so subscribers get the same shape for no groups
            // and for unparsable input.
            List<LCTXIMGroupInfoModel> groupList = ConvertJoinedGroupList(json_params);
            TimEventHelper.TimGetJoinedGroupList?.Invoke(groupList, commandId);
        }

        /// <summary>
        /// 消息已读上报回调
        /// </summary>
        /// <param name="result"></param>
        public void OnTIMMsgReportReadedCallback(TimResultModel result)
        {
            // The read-report result is forwarded unchanged.
            TimEventHelper.TIMMsgReportReaded?.Invoke(result);
        }

        #endregion ITimEventCallback
    }
}
