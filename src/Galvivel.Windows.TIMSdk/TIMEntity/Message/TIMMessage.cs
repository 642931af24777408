/*
 * Defines the message model and the parameter and result objects built around it, with each
 * property bound to a snake_case JSON key by JsonProperty and no logic of its own. Message is the
 * hub: its element list is typed as Elem, so deserialization sends each item through Elem's
 * converter and yields the subclass named by that item's elem_type. The sender profile, group
 * member info and offline push config are nested in Message as plain objects. MsgBatchSendResult
 * and MsgDeleteParam each wrap a whole Message, while MsgLocator points at a message through
 * conversation and sequence fields held as strings. Missing keys leave value-type properties at 0
 * or false and reference types null.
 */
using System.Collections.Generic;
using Galvivel.Windows.TIMSdk.TIMEnum;
using Newtonsoft.Json;
using Galvivel.Windows.TIMSdk.Util;
using Newtonsoft.Json.Linq;
using Galvivel.Windows.TIMSdk.TIMEntity.Message.Elem;
using Galvivel.Windows.TIMSdk.TIMEntity.UserProfile;
using Galvivel.Windows.TIMSdk.TIMEntity.Group;
using Galvivel.Windows.TIMSdk.TIMEntity.Push;

namespace Galvivel.Windows.TIMSdk.TIMEntity.Message
{
    /// <summary>
    /// Because each JsonProperty fixes the wire key, the mixed C# casing here (Message_Sender next
    /// to message_platform or message_msg_id) has no effect on the JSON. Identifiers use different
    /// types: Message_Unique_Id is long, Message_Rand and Message_Seq are ulong and message_msg_id
    /// is a string, so copying them into MsgLocator, whose counterparts are strings, needs explicit
    /// conversion. A JSON message_elem_array of [] gives an empty list, and an absent one leaves
    /// the property null.
    /// </summary>
    public class Message
    {
        /// <summary>
        /// 消息元素数组（一个消息消息可以包括本文、图片、声音、自定义等消息）
        /// </summary>
        [JsonProperty(PropertyName = "message_elem_array")]
        public List<Elem.Elem> Message_Elem_Array { get; set; }
        /// <summary>
        /// 会话ID（单聊时为对方的 Identifier，群聊时为群号）
        /// </summary>
        [JsonProperty(PropertyName = "message_conv_id")]
        public string Message_Conv_Id { get; set; }

        /// <summary>
        /// 会话类型
        /// </summary>
        [JsonProperty(PropertyName = "message_conv_type")]
        public TIMConvType Message_Conv_Type { get; set; }

        /// <summary>
        /// 消息发送者
        /// </summary>
        [JsonProperty(PropertyName = "message_sender")]
        public string Message_Sender { get; set; }

        /// <summary>
        /// 消息优先级
        /// </summary>
        [JsonProperty(PropertyName = "message_priority")]
        public TIMMsgPriority Message_Priority { get; set; }

        /// <summary>
        /// 本地消息发送时间（Linux时间戳）
        /// </summary>
        [JsonProperty(PropertyName = "message_client_time")]
        public long Message_Client_Time { get; set; }

        /// <summary>
        /// 服务器消息发送时间（Linux时间戳）
        /// </summary>
        [JsonProperty(PropertyName = "message_server_time")]
        public long Message_Server_Time { get; set; }

        /// <summary>
        /// 是否为自己发送的消息
        /// </summary>
        [JsonProperty(PropertyName = "message_is_from_self")]
        public bool Message_Is_From_Self { get; set; }

        /// <summary>
        /// 客户端平台
        /// </summary>
        [JsonProperty(PropertyName = "message_platform")]
        public uint message_platform { get; set; }

        /// <summary>
        /// 消息是否已读（仅针对上行消息，下行消息含义不明确）
        /// </summary>
        [JsonProperty(PropertyName = "message_is_read")]
        public bool Message_Is_Read { get; set; }

        /// <summary>
        /// 是否是在线消息
        /// </summary>
        [JsonProperty(PropertyName = "message_is_online_msg")]
        public bool Message_Is_Online_Msg { get; set; }

        /// <summary>
        /// 对端用户是否已读该消息（关闭消息已读上报开关之后，该状态将不再更新）
        /// </summary>
        [JsonProperty(PropertyName = "message_is_peer_read")]
        public bool Message_Is_Peer_Read { get; set; }

        /// <summary>
        /// 消息发送状态
        /// </summary>
        [JsonProperty(PropertyName = "message_status")]
        public TIMMsgStatus Message_Status { get; set; }

        /// <summary>
        /// 消息的唯一标识（上层用此字段进行消息去重）
        /// </summary>
        [JsonProperty(PropertyName = "message_unique_id")]
        public long Message_Unique_Id { get; set; }
        /// <summary>
        /// 消息号（根消息：原始消息体；组消息：如果使用不可靠信道发送==0，如果使用可靠信道发送>0）
        /// </summary>
        [JsonProperty(PropertyName = "message_msg_id")]
        public string message_msg_id { get; set; }

        /// <summary>
        /// 消息随机数（根消息：原始消息体；组消息：如果使用不可靠信道发送==0，如果使用可靠信道发送>0）
        /// </summary>
        [JsonProperty(PropertyName = "message_rand")]
        public ulong Message_Rand { get; set; }

        /// <summary>
        /// 消息序列号（根消息：原始消息体；组消息：如果使用不可靠信道发送==0，如果使用可靠信道发送>0）
        /// </summary>
        [JsonProperty(PropertyName = "message_seq")]
        public ulong Message_Seq { get; set; }

        /// <summary>
        /// 自定义消息标识，该字段是消息的扩展字段，作用于消息本身，与消息发送者的资料无关
        /// </summary>
        [JsonProperty(PropertyName = "message_custom_int")]
        public uint Message_Custom_Int { get; set; }
        /// <summary>
        /// 自定义消息数据（不传递给 REST API 的 Callback，只有31kB的大小限制）
        /// </summary>
        [JsonProperty(PropertyName = "message_custom_str")]
        public string Message_Custom_Str { get; set; }
        /// <summary>
        /// 云端自定义数据
        /// </summary>
        [JsonProperty(PropertyName = "message_cloud_custom_str")]
        public string message_cloud_custom_str { get; set; }

        /// <summary>
        /// 发送者资料
        /// </summary>
        [JsonProperty(PropertyName = "message_sender_profile")]
        public UserProfile.UserProfile Message_Sender_Profile { get; set; }

        /// <summary>
        /// 如果该消息是群消息, 则该成员表示发送者的群成员资料
        /// </summary>
        [JsonProperty(PropertyName = "message_sender_group_member_info")]
        public GroupMemberInfo Message_Sender_Group_Member_Info { get; set; }

        /// <summary>
        /// 消息离线推送配置
        /// </summary>
        [JsonProperty(PropertyName = "message_offline_push_config")]
        public OfflinePushConfig Message_Offline_Push_Config { get; set; }
        /// <summary>
        /// 消息是否为转发出来的
        /// </summary>
        [JsonProperty(PropertyName = "message_is_forward_message")]
        public bool message_is_forward_message { get; set; }

        /// <summary>
        /// 消息是否被系统排除在会话的lastmsg之外，即：即使会话中包含该消息，该消息也不会成为conversation的lastmsg
        /// </summary>
        [JsonProperty(PropertyName = "message_excluded_from_last_message")]
        public bool message_excluded_from_last_message { get; set; }
        
    }

    /// <summary>
    /// 消息回执
    /// </summary>
    public class MessageReceipt
    {

        /// <summary>
        /// 会话ID
        /// </summary>
        [JsonProperty(PropertyName = "msg_receipt_conv_id")]
        public string Msg_Receipt_Conv_Id { get; set; }

        /// <summary>
        /// 会话类型
        /// </summary>
        [JsonProperty(PropertyName = "msg_receipt_conv_type")]
        public TIMConvType Msg_Receipt_Conv_Type { get; set; }

        /// <summary>
        /// 回执时间戳
        /// </summary>
        [JsonProperty(PropertyName = "msg_receipt_time_stamp")]
        public string Msg_Receipt_Time_Stamp { get; set; }

    }

    /// <summary>
    /// One result per recipient of a batch send. The code is held as a string, so success has to be
    /// tested against the text "0" given in its comment, not a number. Msg_Batch_Send_Result_Msg is
    /// a full Message, so its elements also pass through Elem's converter.
    /// </summary>
    public class MsgBatchSendResult
    {
        /// <summary>
        /// 消息接收者 identifier 或群号
        /// </summary>
        [JsonProperty(PropertyName = "msg_batch_send_result_identifier")]
        public string Msg_Batch_Send_Result_Identifier { get; set; }

        /// <summary>
        /// 错误码，0表示成功
        /// </summary>
        [JsonProperty(PropertyName = "msg_batch_send_result_code")]
        public string Msg_Batch_Send_Result_Code { get; set; }

        /// <summary>
        /// 错误描述
        /// </summary>
        [JsonProperty(PropertyName = "msg_batch_send_result_desc")]
        public string Msg_Batch_Send_Result_Desc { get; set; }


        /// <summary>
        /// 消息实例
        /// </summary>
        [JsonProperty(PropertyName = "msg_batch_send_result_msg")]
        public Message Msg_Batch_Send_Result_Msg { get; set; }
    }

    /// <summary>
    /// Wraps the Message to delete. Msg_Delete_Param_Is_Ramble is typed string although it
    /// describes a yes/no choice, so it is written to JSON as a string value, or as null when unset
    /// under default settings.
    /// </summary>
    public class MsgDeleteParam
    {
        /// <summary>
        /// 消息实例
        /// </summary>
        [JsonProperty(PropertyName = "msg_delete_param_msg")]
        public Message Msg_Delete_Param_Msg { get; set; }

        /// <summary>
        /// 如果是群消息表示是否漫游多端删除的群消息
        /// </summary>
        [JsonProperty(PropertyName= "msg_delete_param_is_ramble")]
        public string Msg_Delete_Param_Is_Ramble { get; set; }
    }

    /// <summary>
    /// Msg_Getmsglist_Param_Last_Msg is typed object, so serialization writes whatever runtime
    /// object is assigned using that object's own contract, such as a Message with its snake_case
    /// keys, while deserializing into it yields a JObject rather than a Message. Count is a plain
    /// int with no range enforced in this class.
    /// </summary>
    public class MsgGetMsgListParam
    {
        /// <summary>
        /// 相对于该消息更早消息
        /// </summary>
        [JsonProperty(PropertyName = "msg_getmsglist_param_last_msg")]
        public object Msg_Getmsglist_Param_Last_Msg { get; set; }

        /// <summary>
        /// 拉取多少条
        /// </summary>
        [JsonProperty(PropertyName = "msg_getmsglist_param_count")]
        public int Msg_Getmsglist_Param_Count { get; set; }

        /// <summary>
        /// 是否拉取漫游数据
        /// </summary>
        [JsonProperty(PropertyName = "msg_getmsglist_param_is_ramble")]
        public bool Msg_Getmsglist_Param_Is_Ramble { get; set; }

        /// <summary>
        /// 是否拉取转发消息
        /// </summary>
        [JsonProperty(PropertyName = "msg_getmsglist_param_is_forward")]
        public bool Msg_Getmsglist_Param_Is_Forward { get; set; }
    }

    /// <summary>
    /// Identifies one message by conversation, time, sequence, random number and unique ID. Apart
    /// from the conversation type enum and the revoked flag, every field is a string, including
    /// is_self, so a Message's ulong Message_Seq or bool Message_Is_From_Self must be turned into
    /// text when a locator is filled by hand.
    /// </summary>
    public class MsgLocator
    {
        /// <summary>
        /// 会话ID
        /// </summary>
        [JsonProperty(PropertyName = "message_locator_conv_id")]
        public string Message_Locator_Conv_Id { get; set; }

        /// <summary>
        /// 消息会话类型
        /// </summary>
        [JsonProperty(PropertyName = "message_locator_conv_type")]
        public TIMConvType Message_Locator_Conv_Type { get; set; }

        /// <summary>
        /// 用于表示消息是否已经被撤销
        /// </summary>
        [JsonProperty(PropertyName = "message_locator_is_revoked")]
        public bool Message_Locator_Is_Revoked { get; set; }

        /// <summary>
        ///消息发送时间
        /// </summary>
        [JsonProperty(PropertyName = "message_locator_time")]
        public string Message_Locator_Time { get; set; }

        /// <summary>
        ///消息唯一序列号
        /// </summary>
        [JsonProperty(PropertyName = "message_locator_seq")]
        public string Message_Locator_Seq { get; set; }

        /// <summary>
        ///是否是自己发送的消息
        /// </summary>
        [JsonProperty(PropertyName = "message_locator_is_self")]
        public string Message_Locator_Is_Self { get; set; }

        /// <summary>
        ///消息的随机数
        /// </summary>
        [JsonProperty(PropertyName = "message_locator_rand")]
        public string Message_Locator_Rand { get; set; }

        /// <summary>
        ///消息的唯一标识符
        /// </summary>
        [JsonProperty(PropertyName = "message_locator_unique_id")]
        public string Message_Locator_Unique_Id { get; set; }
    }
}
