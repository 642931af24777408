/*
 * Extends Elem with the fields of a group tip as read from JSON: tip type, acting user, group name
 * and id, time, affected user ids, member count and platform. Group changes arrive as
 * GroupTipGroupChangeInfo flag/value pairs and member changes as GroupTipMemberChangeInfo entries.
 * Profiles of the acting and changed users come as UserProfile objects, and their member details
 * reuse GroupMemberInfo.
 */
using Galvivel.Windows.TIMSdk.TIMEnum;
using Galvivel.Windows.TIMSdk.TIMEntity.Message.Elem;
using Galvivel.Windows.TIMSdk.TIMEntity.UserProfile;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Galvivel.Windows.TIMSdk.TIMEntity.Group
{
    public class GroupTipsElem : Elem
    {
        [JsonProperty("group_tips_elem_tip_type")]
        public TIMGroupTipType Group_Tips_Elem_Tip_Type { get; set; }

        [JsonProperty("group_tips_elem_op_user")]
        public string Group_Tips_Elem_Op_User { get; set; }

        [JsonProperty("group_tips_elem_group_name")]
        public string Group_Tips_Elem_Group_Name { get; set; }

        [JsonProperty("group_tips_elem_group_id")]
        public string Group_Tips_Elem_Group_Id { get; set; }

        [JsonProperty("group_tips_elem_time")]
        public string Group_Tips_Elem_Time { get; set; }

        /// <summary>
        /// Holds plain identifier strings. The full profiles of changed users are in the separate
        /// user info array further down.
        /// </summary>
        [JsonProperty("group_tips_elem_user_array")]
        public List<string> Group_Tips_Elem_User_Array { get; set; }

        [JsonProperty("group_tips_elem_group_change_info_array")]
        public List<GroupTipGroupChangeInfo> Group_Tips_Elem_Group_Change_Info_Array { get; set; }

        [JsonProperty("group_tips_elem_member_change_info_array")]
        public List<GroupTipMemberChangeInfo> Group_Tips_Elem_Member_Change_Info_Array { get; set; }

        /// <summary>
        /// Written as UserProfile.UserProfile because, inside this namespace, a bare UserProfile
        /// binds to the sibling TIMEntity.UserProfile namespace before the using directives are
        /// considered. Dropping the qualifier breaks compilation.
        /// </summary>
        [JsonProperty("group_tips_elem_op_user_info")]
        public UserProfile.UserProfile Group_Tips_Elem_Op_User_Info { get; set; }

        [JsonProperty("group_tips_elem_op_group_memberinfo")]
        public GroupMemberInfo Group_Tips_Elem_Op_Group_Memberinfo { get; set; }

        [JsonProperty("group_tips_elem_changed_user_info_array")]
        public List<UserProfile.UserProfile> Group_Tips_Elem_Changed_User_Info_Array { get; set; }

        [JsonProperty("group_tips_elem_changed_group_memberinfo_array")]
        public List<GroupMemberInfo> Group_Tips_Elem_Changed_Group_Memberinfo_Array { get; set; }

        [JsonProperty("group_tips_elem_member_num")]
        public string Group_Tips_Elem_Member_Num { get; set; }

        [JsonProperty("group_tips_elem_platform")]
        public string Group_Tips_Elem_Platform { get; set; }
    }
}
