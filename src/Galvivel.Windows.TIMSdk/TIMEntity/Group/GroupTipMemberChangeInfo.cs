/*
 * Pairs a member identifier with a mute time held as a string. Both are bound by JsonProperty to
 * the exact key text given.
 */
using Newtonsoft.Json;

namespace Galvivel.Windows.TIMSdk.TIMEntity.Group
{
    public class GroupTipMemberChangeInfo
    {
        [JsonProperty("Group_Tips_Member_Change_Info_Identifier")]
        public string group_tips_member_change_info_identifier { get; set; }

        [JsonProperty("group_tips_member_change_info_shutupTime")]
        public string Group_Tips_Member_Change_Info_ShutupTime { get; set; }
    }
}
