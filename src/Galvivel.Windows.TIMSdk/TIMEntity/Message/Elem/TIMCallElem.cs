/*
 * Maps JSON message elements onto C# classes: a base Elem that carries elem_type, subclasses whose
 * properties bind to snake_case keys through JsonProperty, and a separate call-signalling info
 * class. Anything declared as Elem, such as each item of Message.Message_Elem_Array, is
 * deserialized through the nested ElemConverter. Its Create method reads elem_type from the raw
 * JObject and decides which subclass to construct. Create only picks and constructs the type and
 * assigns no properties itself. A missing or unrecognised elem_type yields a plain Elem, which has
 * no properties for subclass keys to bind to, and CustomConsultationInfo does not derive from
 * Elem, so the converter never handles it.
 */
using Galvivel.Windows.TIMSdk.TIMEnum;
using Galvivel.Windows.TIMSdk.TIMEntity.UserProfile;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using Galvivel.Windows.TIMSdk.Util;
using System.Collections.Generic;
using Galvivel.Windows.TIMSdk.TIMEntity.Group;

namespace Galvivel.Windows.TIMSdk.TIMEntity.Message.Elem
{
    /// <summary>
    /// 消息元素基类
    /// </summary>
    [JsonConverter(typeof(Elem.ElemConverter))]
    public class Elem
    {
        /// <summary>
        /// 消息元素类型
        /// </summary>
        [JsonProperty(PropertyName = "elem_type")]
        public TIMElemType Elem_Type { get; set; }

        /// <summary>
        /// Private and nested, so the JsonConverter attribute on Elem is the only thing that puts
        /// it to use; it supplies JsonCreationConverter&lt;Elem&gt; with the Create step that turns
        /// one JSON object into the right Elem subclass.
        /// </summary>
        private sealed class ElemConverter : JsonCreationConverter<Elem>
        {
            /// <summary>
            /// objectType is ignored, so the result depends only on the JSON. For example,
            /// {"elem_type": &lt;the number of kTIMElem_File&gt;, "file_elem_file_name": "a.txt"}
            /// fails the text, image, sound and custom checks, matches the file check, and returns
            /// a new FileElem whose File_Elem_File_Name and Elem_Type are still unset when Create
            /// returns.
            /// </summary>
            protected override Elem Create(Type objectType, JObject jObject)
            {
                // The key's presence is checked before it is read because a missing key makes
                // jObject["elem_type"] null, and Convert.ToInt32 turns null into 0, which would
                // then be compared against the enum values as if the payload had sent 0.
                if (jObject.Property("elem_type") != null)
                {
                    // 文本元素
                    if (Convert.ToInt32(jObject["elem_type"]) == (int) TIMElemType.kTIMElem_Text)
                    {
                        // Every branch re-reads and re-converts elem_type and compares it with an
                        // enum member cast to int; the chain runs top to bottom and the first
                        // equal value decides the type.
                        return new TextElem();
                    }
                    // 图片元素
                    else if (Convert.ToInt32(jObject["elem_type"]) == (int) TIMElemType.kTIMElem_Image)
                    {
                        // Branch order changes nothing unless two enum members share a number, in
                        // which case the earlier branch wins.
                        return new ImageElem();
                    }
                    // 语音元素
                    else if (Convert.ToInt32(jObject["elem_type"]) == (int) TIMElemType.kTIMElem_Sound)
                    {
                        // The JSON value is compared as an int, so the enum's declared numbers,
                        // not its member names, must match what the payload sends.
                        return new SoundElem();
                    }
                    // 自定义元素
                    else if (Convert.ToInt32(jObject["elem_type"]) == (int) TIMElemType.kTIMElem_Custom)
                    {
                        // CustomElem keeps data, description, extension and sound as opaque
                        // strings; any structured content inside custom_elem_data stays unparsed
                        // text.
                        return new CustomElem();
                    }
                    // 文件元素
                    else if (Convert.ToInt32(jObject["elem_type"]) == (int) TIMElemType.kTIMElem_File)
                    {
                        // FileElem keeps the file size as a string and the download flag as an
                        // int, where its own comment gives 0 as already downloaded and 1 as
                        // download needed.
                        return new FileElem();
                    }
                    // 群提示元素
                    else if (Convert.ToInt32(jObject["elem_type"]) == (int) TIMElemType.kTIMElem_GroupTips)
                    {
                        // Group-tips payloads map to GroupTipsElem, a kind distinct from the
                        // group-report kind handled a few branches below.
                        return new GroupTipsElem();
                    }
                    // 表情元素
                    else if (Convert.ToInt32(jObject["elem_type"]) == (int) TIMElemType.kTIMElem_Face)
                    {
                        // FaceElem holds both its index and its extra data as strings.
                        return new FaceElem();
                    }
                    // 地理位置元素
                    else if (Convert.ToInt32(jObject["elem_type"]) == (int) TIMElemType.kTIMElem_Location)
                    {
                        // Only the number selects LocationElem; nothing in this converter looks at
                        // coordinates or other location keys.
                        return new LocationElem();
                    }
                    // 群组系统通知元素
                    else if (Convert.ToInt32(jObject["elem_type"]) == (int) TIMElemType.kTIMElem_GroupReport)
                    {
                        // GroupReportElem nests the operator's UserProfile and GroupMemberInfo
                        // alongside flat string fields such as group ID, name and platform.
                        return new GroupReportElem();
                    }
                    // 视频元素
                    else if (Convert.ToInt32(jObject["elem_type"]) == (int) TIMElemType.kTIMElem_Video)
                    {
                        // VideoElem is picked on the number alone; Create never checks that the
                        // JSON actually holds video keys, so a mislabelled payload yields a
                        // VideoElem with unset fields.
                        return new VideoElem();
                    }
                    // 资料关系链变更
                    else if (Convert.ToInt32(jObject["elem_type"]) == (int) TIMElemType.kTIMElem_FriendChange)
                    {
                        // FriendChangeElem carries many independent arrays and lists; any key
                        // absent from the JSON leaves its property null, so readers need to
                        // null-check each one before use.
                        return new FriendChangeElem();
                    }
                    // 资料变更资料
                    else if (Convert.ToInt32(jObject["elem_type"]) == (int) TIMElemType.kTIMElem_ProfileChange)
                    {
                        // To support a new element kind, add another else-if before the fallback
                        // below; a kind not listed here becomes a plain Elem.
                        return new ProfileChangeElem();
                    }
                    // elem_type is present but matches none of the listed kinds, so the result is
                    // a bare Elem; because Elem defines only Elem_Type, the payload's other keys
                    // have no property to land on.
                    return new Elem();
                }
                // A JSON object with no elem_type key at all also yields a bare Elem rather than
                // an error.
                return new Elem();
            }
        }
    }

    /// <summary>
    /// 自定义音视频信令消息内容TIMCustomConsultationInfo类型
    /// </summary>
    public class CustomConsultationInfo
    {
        /// <summary>
        /// 会话id
        /// </summary>
        [JsonProperty(PropertyName = "call_id")]
        public string Call_Id { get; set; }

        /// <summary>
        /// 会话状态
        /// </summary>
        [JsonProperty(PropertyName = "action")]
        public CallStatus Call_Status { get; set; }

        /// <summary>
        /// 通话类型
        /// </summary>
        [JsonProperty(PropertyName = "call_type")]
        public CallType Call_Type { get; set; }

        /// <summary>
        /// 房间号
        /// </summary>
        [JsonProperty(PropertyName = "roomid")]
        public int Room_Id { get; set; }

        /// <summary>
        /// 版本号
        /// </summary>
        [JsonProperty(PropertyName = "version")]
        public string Version { get; set; }

        /// <summary>
        /// 视频功能切换权限，参考视频支持状态定义
        /// </summary>
        [JsonProperty(PropertyName = "videoid")]
        public string[] VideoId { get; set; }
    }

    

    /// <summary>
    /// 自定义消息元素
    /// </summary>
    public class CustomElem : Elem
    {
        /// <summary>
        /// 自定义消息数据
        /// </summary>
        [JsonProperty(PropertyName = "custom_elem_data")]
        public string Custom_Elem_Data { get; set; }

        /// <summary>
        /// 自定义消息描述信息
        /// </summary>
        [JsonProperty(PropertyName = "custom_elem_desc")]
        public string Custom_Elem_Desc { get; set; }

        /// <summary>
        /// 消息扩展信息
        /// </summary>
        [JsonProperty(PropertyName = "custom_elem_ext")]
        public string Custom_Elem_Ext { get; set; }

        /// <summary>
        /// 自定义 push 提示音
        /// </summary>
        [JsonProperty(PropertyName = "custom_elem_sound")]
        public string Custom_Elem_Sound { get; set; }
    }

    /// <summary>
    /// 表情消息元素
    /// </summary>
    public class FaceElem : Elem
    {
        /// <summary>
        /// 表情索引，用户自定义
        /// </summary>
        [JsonProperty(PropertyName = "face_elem_index")]
        public string Face_Elem_Index { get; set; }

        /// <summary>
        /// 额外数据
        /// </summary>
        [JsonProperty(PropertyName = "face_elem_buf")]
        public string Face_Elem_Buf { get; set; }
    }

    /// <summary>
    /// 文件消息元素
    /// </summary>
    public class FileElem : Elem
    {

        /// <summary>
        /// 根据路径发送文件时 传入的文件路径，根据 fileName 发送文件时为空
        /// </summary>
        [JsonProperty(PropertyName = "file_elem_file_path")]
        public string File_Elem_File_Path { get; set; }

        /// <summary>
        /// 文件名
        /// </summary>
        [JsonProperty(PropertyName = "file_elem_file_name")]
        public string File_Elem_File_Name { get; set; }

        /// <summary>
        /// 文件大小，单位Byte
        /// </summary>
        [JsonProperty(PropertyName = "file_elem_file_size")]
        public string File_Elem_File_Size { get; set; }

        /// <summary>
        /// 文件资源ID
        /// </summary>
        [JsonProperty(PropertyName = "file_elem_file_id")]
        public string File_Elem_File_Id { get; set; }

        /// <summary>
        /// message.Elem.File.FileElem.BusinessId 上传文件时,后台应该返回的文件类型
        /// </summary>
        [JsonProperty(PropertyName = "file_elem_business_id")]
        public int File_Elem_Business_Id { get; set; }

        /// <summary>
        /// 0资源已下载；1需要下载文件
        /// </summary>
        [JsonProperty(PropertyName = "file_elem_download_flag")]
        public int File_Elem_Download_Flag { get; set; }

        /// <summary>
        /// 文件URL地址
        /// </summary>
        [JsonProperty(PropertyName = "file_elem_url")]
        public string File_Elem_Url { get; set; }

        /// <summary>
        /// 任务的ID，通知回应上层下载任务状态用
        /// </summary>
        [JsonProperty(PropertyName = "file_elem_task_id")]
        public string File_Elem_Task_Id { get; set; }

    }

    /// <summary>
    /// 资料关系链变更消息元素
    /// </summary>
    public class FriendChangeElem : Elem
    {
        /// <summary>
        /// 资料关系链变更类型
        /// </summary>
        [JsonProperty(PropertyName = "friend_change_elem_change_type")]
        public TIMFriendChangeType Friend_Change_Elem_Change_Type { get; set; }

        /// <summary>
        /// 添加好友类型的变更，变化的 userid 列表
        /// </summary>
        [JsonProperty(PropertyName = "friend_change_elem_friend_add_identifier_array")]
        public string[] Friend_Change_Elem_Friend_Add_Identifier_Array { get; set; }

        /// <summary>
        /// 删除好友类型的变更，变化的 userid 列表
        /// </summary>
        [JsonProperty(PropertyName = "friend_change_elem_friend_del_identifier_array")]
        public string[] Friend_Change_Elem_Friend_Del_Identifier_Array { get; set; }

        /// <summary>
        /// 添加好友申请列表
        /// </summary>
        [JsonProperty(PropertyName = "friend_change_elem_friend_add_pendency_array")]
        public List<Friend.FriendAddPendency> Friend_Change_Elem_Friend_Add_Pendency_Array { get; set; }

        /// <summary>
        /// 删除好友申请列表
        /// </summary>
        [JsonProperty(PropertyName = "friend_change_elem_pendency_del_identifier_array")]
        public string[] Friend_Change_Elem_Pendency_Del_Identifier_Array { get; set; }

        /// <summary>
        /// 好友申请已读上报时间戳，用于多终端已读状态同步
        /// </summary>
        [JsonProperty(PropertyName = "friend_change_elem_pendency_readed_report_timestamp")]
        public int Friend_Change_Elem_Pendency_Readed_Report_Timestamp { get; set; }

        /// <summary>
        /// 添加黑名单类型的变更，变化的 userid 列表
        /// </summary>
        [JsonProperty(PropertyName = "friend_change_elem_blacklist_add_identifier_array")]
        public string[] Friend_Change_Elem_Blacklist_Add_Identifier_Array { get; set; }

        /// <summary>
        /// 删除黑名单类型的变更，变化的 userid 列表
        /// </summary>
        [JsonProperty(PropertyName = "friend_change_elem_blacklist_del_identifier_array")]
        public string[] Friend_Change_Elem_Blacklist_Del_Identifier_Array { get; set; }

        /// <summary>
        /// 资料变更类型的变更
        /// </summary>
        [JsonProperty(PropertyName = "friend_change_elem_friend_profile_update_item_array")]
        public List<Friend.FriendProfileUpdate> Friend_Change_Elem_Friend_Profile_Update_Item_Array { get; set; }

        /// <summary>
        /// [批量](修改)好友分组名称新组建部分
        /// </summary>
        [JsonProperty(PropertyName = "friend_change_elem_friend_group_add_array")]
        public string[] Friend_Change_Elem_Friend_Group_Add_Array { get; set; }

        /// <summary>
        /// [批量](修改)好友分组名称删除部分
        /// </summary>
        [JsonProperty(PropertyName = "friend_change_elem_friend_group_del_array")]
        public string[] Friend_Change_Elem_Friend_Group_Del_Array { get; set; }

        /// <summary>
        /// [批量](修改)好友分组名称更新部分
        /// </summary>
        [JsonProperty(PropertyName = "friend_change_elem_friend_group_update_array")]
        public string[] Friend_Change_Elem_Friend_Group_Update_Array { get; set; }


    }


    /// <summary>
    /// 群组系统通知消息元素
    /// </summary>
    public class GroupReportElem : Elem
    {
        /// <summary>
        /// 上报类型
        /// </summary>
        [JsonProperty(PropertyName = "group_report_elem_report_type")]
        public TIMGroupReportType Group_Report_Elem_Report_Type { get; set; }

        /// <summary>
        /// 群 ID
        /// </summary>
        [JsonProperty(PropertyName = "group_report_elem_group_id")]
        public string Group_Report_Elem_Group_Id { get; set; }

        /// <summary>
        /// 群名称
        /// </summary>
        [JsonProperty(PropertyName = "group_report_elem_group_name")]
        public string Group_Report_Elem_Group_Name { get; set; }

        /// <summary>
        /// 操作者
        /// </summary>
        [JsonProperty(PropertyName = "group_report_elem_op_user")]
        public string Group_Report_Elem_Op_User { get; set; }

        /// <summary>
        /// 上报的消息
        /// </summary>
        [JsonProperty(PropertyName = "group_report_elem_msg")]
        public string Group_Report_Elem_Msg { get; set; }

        /// <summary>
        /// 透传数据
        /// </summary>
        [JsonProperty(PropertyName = "group_report_elem_user_data")]
        public string Group_Report_Elem_User_Data { get; set; }

        /// <summary>
        /// 操作者资料
        /// </summary>
        [JsonProperty(PropertyName = "group_report_elem_op_user_info")]
        public UserProfile.UserProfile Group_Report_Elem_Op_User_Info { get; set; }
        
        /// <summary>
        /// 操作者群成员信息
        /// </summary>
        [JsonProperty(PropertyName = "group_report_elem_op_group_memberinfo")]
        public GroupMemberInfo Group_Report_Elem_Op_Group_Memberinfo { get; set; }

        /// <summary>
        /// 操作者平台类型
        /// </summary>
        [JsonProperty(PropertyName = "group_report_elem_platform")]
        public string Group_Report_Elem_Platform { get; set; }

    }
}
