/*
 * Bundles a group id, the identifiers to invite and a user data string. Without JsonProperty
 * attributes, the property names themselves are the JSON keys.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Galvivel.Windows.TIMSdk.TIMEntity.Group
{
    public class GroupInviteMemberParam
    {
        public string group_invite_member_param_group_id { get; set; }

        public List<string> group_invite_member_param_identifier_array { get; set; }

        public string group_invite_member_param_user_data { get; set; }
    }
}
