/*
 * Collects the parameters of a new group: name, type, initial members as GroupMemberInfo entries,
 * notification, introduction, face URL, an unsigned member limit and custom strings. Without
 * JsonProperty attributes, each property name is used as its JSON key.
 */
using System.Collections.Generic;
using Galvivel.Windows.TIMSdk.TIMEnum;
using Newtonsoft.Json;

namespace Galvivel.Windows.TIMSdk.TIMEntity.Group
{
    public class TimGroupCreateGroup
    {
        public string create_group_param_group_name { get; set; }

        public TIMGroupType create_group_param_group_type { get; set; }

        public List<GroupMemberInfo> create_group_param_group_member_array { get; set; }

        public string create_group_param_notification { get; set; }

        public string create_group_param_introduction { get; set; }

        public string create_group_param_face_url { get; set; }

        public uint create_group_param_max_member_num { get; set; }

        public List<GroupInfoCustemString> create_group_param_custom_info { get; set; }
    }
}
