/*
 * Pairs a group id with an int next-sequence number. The property names themselves serve as JSON
 * keys.
 */
using Newtonsoft.Json;

namespace Galvivel.Windows.TIMSdk.TIMEntity.Group
{
    public class GroupMemberInfoList
    {
        public string group_get_members_info_list_param_group_id { get; set; }

        public int group_get_members_info_list_param_next_seq { get; set; }
    }
}
