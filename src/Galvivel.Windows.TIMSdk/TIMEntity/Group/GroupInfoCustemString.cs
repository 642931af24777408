/*
 * Holds one custom key/value string pair of group information, each side bound by JsonProperty to
 * its own JSON key.
 */
using Newtonsoft.Json;

namespace Galvivel.Windows.TIMSdk.TIMEntity.Group
{
    public class GroupInfoCustemString
    {
        [JsonProperty("group_info_custom_string_info_key")]
        public string Group_Info_Custom_String_Info_Key { get; set; }

        [JsonProperty("group_info_custom_string_info_value")]
        public string Group_Info_Custom_String_Info_Value { get; set; }

    }
}
