/*
 * Describes one friend as mapped from JSON. It combines relation data (add source, add time,
 * wording, group names, remark) with a nested FriendProfileUserProfile and a list of custom
 * key/value strings.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Galvivel.Windows.TIMSdk.TIMEntity.Friend
{
    public class FriendProfile
    {
        [JsonProperty("friend_profile_add_source")]
        public string Friend_Profile_Add_Source { get; set; }

        /// <summary>
        /// A 32-bit int, so a JSON number outside int range makes Newtonsoft throw while reading.
        /// </summary>
        [JsonProperty("friend_profile_add_time")]
        public int Friend_Profile_Add_Time { get; set; }

        [JsonProperty("friend_profile_add_wording")]
        public string Friend_Profile_Add_Wording { get; set; }

        [JsonProperty("friend_profile_group_name_array")]
        public string[] Friend_Profile_Group_Name_Array { get; set; }

        [JsonProperty("friend_profile_identifier")]
        public string Friend_Profile_Identifier { get; set; }

        [JsonProperty("friend_profile_remark")]
        public string Friend_Profile_Remark { get; set; }

        [JsonProperty("friend_profile_user_profile")]
        public FriendProfileUserProfile Friend_Profile_User_Profile { get; set; }

        /// <summary>
        /// Each entry is a FriendProfileCustemStringInfo key/value pair. The list stays null when
        /// the JSON omits this key.
        /// </summary>
        [JsonProperty("friend_profile_custom_string_array")]
        public List<FriendProfileCustemStringInfo> Friend_Profile_Custom_String_Array  { get; set; }

    }
}
