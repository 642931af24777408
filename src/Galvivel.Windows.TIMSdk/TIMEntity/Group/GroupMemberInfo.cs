/*
 * Describes one group member as mapped from JSON: identifier, join time, role, message flag and
 * sequence, mute time, name card and custom strings. GroupTipsElem uses this type for acting and
 * changed members, and TimGroupCreateGroup uses it for its initial member list.
 */
using Galvivel.Windows.TIMSdk.TIMEnum;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Galvivel.Windows.TIMSdk.TIMEntity.Group
{
    public class GroupMemberInfo
    {
        [JsonProperty("group_member_info_identifier")]
        public string Group_Member_Info_Identifier { get; set; }

        /// <summary>
        /// Join time, message sequence and mute time are held as strings, so they need parsing
        /// before any arithmetic or comparison.
        /// </summary>
        [JsonProperty("group_member_info_join_time")]
        public string Group_Member_Info_Join_Time { get; set; }

        [JsonProperty("group_member_info_member_role")]
        public TIMGroupMemberRole Group_Member_Info_Member_Role { get; set; }

        [JsonProperty("group_member_info_msg_flag")]
        public string Group_Member_Info_Msg_Flag { get; set; }

        [JsonProperty("group_member_info_msg_seq")]
        public string Group_Member_Info_Msg_Seq { get; set; }

        [JsonProperty("group_member_info_shutup_time")]
        public string Group_Member_Info_Shutup_Time { get; set; }

        [JsonProperty("group_member_info_name_card")]
        public string Group_Member_Info_Name_Card { get; set; }

        /// <summary>
        /// Holds GroupMemberInfoCustemString key/value pairs. The list stays null when the JSON
        /// lacks the key.
        /// </summary>
        [JsonProperty("group_member_info_custom_info")]
        public List<GroupMemberInfoCustemString> Group_Member_Info_Custom_Info { get; set; }
    }
}
