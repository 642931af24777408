using Galvivel.Windows.TIMSdk.TIMEnum;
using Newtonsoft.Json;
using Galvivel.Windows.TIMSdk.Util;
using Newtonsoft.Json.Linq;
using Galvivel.Windows.TIMSdk.TIMEntity.Message.Elem;
namespace  Galvivel.Windows.TIMSdk.TIMEntity.Message
{
    /// <summary>
    /// 会话
    /// </summary>
    public class ConvInfo
    {

        /// <summary>
        /// 会话 ID
        /// </summary>
        [JsonProperty(PropertyName = "conv_id")]
        public string Conv_Id { get; set; }

        /// <summary>
        /// 会话类型
        /// </summary>
        [JsonProperty(PropertyName = "conv_type")]
        public TIMConvType Conv_Type { get; set; }

        /// <summary>
        /// 会话所有者，通常传自己即可，拉设备间、自己的资料托管和自定义数据托管才会用到
        /// </summary>
        [JsonProperty(PropertyName = "conv_owner")]
        public string Conv_Owner { get; set; }

        /// <summary>
        /// 未读消息数
        /// </summary>
        [JsonProperty(PropertyName = "conv_unread_num")]
        public int Conv_Unread_Num { get; set; }

        /// <summary>
        /// 会话活跃时间(Linux/unix时间戳)
        /// </summary>
        [JsonProperty(PropertyName = "conv_active_time")]
        public long Conv_Active_Time { get; set; }

        /// <summary>
        /// 是否含有最后一条消息
        /// </summary>
        [JsonProperty(PropertyName = "conv_is_has_lastmsg")]
        public bool Conv_Is_Has_LastMsg { get; set; }

        /// <summary>
        /// 最后一条消息
        /// </summary>
        [JsonProperty(PropertyName = "conv_last_msg")]
        public Message Conv_Last_Msg { get; set; }
        /// <summary>
        /// 是否含有草稿
        /// </summary>
        [JsonProperty(PropertyName = "conv_is_has_draft")]
        public bool Conv_Is_Has_Draft { get; set; }
        /// <summary>
        /// 输入草稿
        /// </summary>
        [JsonProperty(PropertyName = "conv_draft")]
        public string Conv_Draft { get; set; }
        /// <summary>
        /// 是否允许被置顶
        /// </summary>
        [JsonProperty(PropertyName = "conv_is_pinned")]
        public bool Conv_Is_Pinned { get; set; }

        /// <summary>
        /// 会话展示名称（如果是C2C会话 返回会话对象异名，异名为空时返回会话对象昵称 如果没有昵称返回会话ID）
        /// </summary>
        [JsonProperty(PropertyName = "conv_show_name")]
        public string Conv_Show_Name { get; set; }
        /// <summary>
        /// 群聊类型
        /// </summary>
        [JsonProperty(PropertyName = "conv_group_type")]
        public TIMGroupType Conv_Group_Type { get; set; }

        /// <summary>
        /// 接收群消息的属性（仅会话类型为群的时候有意义）
        /// </summary>
        [JsonProperty(PropertyName = "conv_recv_opt")]
        public long Conv_Recv_Opt { get; set; }

    }

}
