/*
 * Describes a group's settings and counters as read from JSON: identity, type, texts, times,
 * sequence numbers, member counts, join option, visibility flags, mute state, owner and custom
 * key/value strings. Time, sequence and count values are held as strings, so callers must parse
 * them before arithmetic or comparison. The type and add option map to enums, and the mute state
 * maps to a bool.
 */
using Galvivel.Windows.TIMSdk.TIMEnum;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Galvivel.Windows.TIMSdk.TIMEntity.Group
{
    public class GroupDetailInfo
    {
        /// <summary>
        /// Presets the add option to kTIMGroupAddOpt_Any, so an instance built in code does not
        /// carry the enum's default value. When deserializing, a value present in the JSON
        /// overwrites this preset.
        /// </summary>
        public GroupDetailInfo()
        {
            Group_Detail_Info_Add_Option = TIMGroupAddOption.kTIMGroupAddOpt_Any;
        }

        [JsonProperty("group_detail_info_group_id")]
        public string Group_Detail_Info_Group_Id { get; set; }

        [JsonProperty("group_detail_info_group_type")]
        public TIMGroupType Group_Detail_Info_Group_Type { get; set; }

        [JsonProperty("group_detail_info_group_name")]
        public string Group_Detail_Info_Group_Name { get; set; }

        [JsonProperty("group_detail_info_notification")]
        public string Group_Detail_Info_Notification { get; set; }

        [JsonProperty("group_detail_info_introduction")]
        public string Group_Detail_Info_Introduction { get; set; }

        [JsonProperty("group_detail_info_face_url")]
        public string Group_Detail_Info_Face_Url { get; set; }

        /// <summary>
        /// The time, sequence and count fields from here on are all strings. Newtonsoft turns a
        /// JSON number into its text when reading, and writes these fields back as JSON strings.
        /// </summary>
        [JsonProperty("group_detail_info_create_time")]
        public string Group_Detail_Info_Create_Time { get; set; }

        [JsonProperty("group_detail_info_info_seq")]
        public string Group_Detail_Info_Info_Seq { get; set; }

        [JsonProperty("group_detail_info_last_info_time")]
        public string Group_Detail_Info_Last_Info_Time { get; set; }

        [JsonProperty("group_detail_info_next_msg_seq")]
        public string Group_Detail_Info_Next_Msg_Seq { get; set; }

        [JsonProperty("group_detail_info_last_msg_time")]
        public string Group_Detail_Info_Last_Msg_Time { get; set; }

        [JsonProperty("group_detail_info_member_num")]
        public string Group_Detail_Info_Member_Num { get; set; }

        [JsonProperty("group_detail_info_max_member_num")]
        public string Group_Detail_Info_Max_Member_Num { get; set; }

        [JsonProperty("group_detail_info_add_option")]
        public TIMGroupAddOption Group_Detail_Info_Add_Option { get; set; }

        [JsonProperty("group_detail_info_online_member_num")]
        public string Group_Detail_Info_Online_Member_Num { get; set; }

        [JsonProperty("group_detail_info_visible")]
        public string Group_Detail_Info_Visible { get; set; }

        [JsonProperty("group_detail_info_searchable")]
        public string Group_Detail_Info_Searchable { get; set; }

        /// <summary>
        /// A bool cannot be null, so an instance whose JSON lacks this key holds false.
        /// </summary>
        [JsonProperty("group_detail_info_is_shutup_all")]
        public bool Group_Detail_Info_Is_Shutup_All { get; set; }

        [JsonProperty("group_detail_info_owner_identifier")]
        public string Group_Detail_Info_Owner_Identifier { get; set; }

        /// <summary>
        /// Custom values arrive as GroupInfoCustemString key/value pairs. The list stays null when
        /// the JSON omits the key.
        /// </summary>
        [JsonProperty("group_detail_info_custom_info")]
        public List<GroupInfoCustemString> Group_Detail_Info_Custom_Info { get; set; }
    }
}
