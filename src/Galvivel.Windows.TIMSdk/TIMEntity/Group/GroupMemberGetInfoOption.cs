/*
 * Selects which member information to fetch, using a TIMGroupMemberInfoFlag and a
 * TIMGroupMemberRoleFlag, plus a custom field entry held as a single string. All three map to JSON
 * keys.
 */
using Galvivel.Windows.TIMSdk.TIMEnum;
using Newtonsoft.Json;

namespace Galvivel.Windows.TIMSdk.TIMEntity.Group
{
    public class GroupMemberGetInfoOption
    {
        [JsonProperty("group_member_get_info_option_info_flag")]
        public TIMGroupMemberInfoFlag Group_Member_Get_Info_Option_Info_Flag { get; set; }

        [JsonProperty("group_member_get_info_option_role_flag")]
        public TIMGroupMemberRoleFlag Group_Member_Get_Info_Option_Role_Flag { get; set; }

        [JsonProperty("group_member_get_info_option_custom_array")]
        public string Group_Member_Get_Info_Option_Custom_Array { get; set; }

    }
}
