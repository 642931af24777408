/*
 * Bundles a group id, the identifiers to remove, a user data string and a duration. The property
 * names serve directly as JSON keys.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Galvivel.Windows.TIMSdk.TIMEntity.Group
{
    public class GroupKickGroupMember
    {
        public string group_delete_member_param_group_id { get; set; }

        public List<string> group_delete_member_param_identifier_array { get; set; }

        public string group_delete_member_param_user_data { get; set; }

        /// <summary>
        /// Unsigned, so a negative duration cannot be stored here.
        /// </summary>
        public uint group_delete_member_param_duration { get; set; }
    }
}
