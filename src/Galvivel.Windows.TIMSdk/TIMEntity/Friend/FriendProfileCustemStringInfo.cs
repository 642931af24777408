/*
 * Holds one custom key/value string pair for a friend profile. It can be filled from JSON or built
 * in code through the two-argument constructor.
 */
using Newtonsoft.Json;

namespace Galvivel.Windows.TIMSdk.TIMEntity.Friend
{
    public class FriendProfileCustemStringInfo
    {
        [JsonProperty("friend_profile_custom_string_info_key")]
        public string Friend_Profile_Custom_String_Info_Key { get; set; }

        [JsonProperty("friend_profile_custom_string_info_value")]
        public string Friend_Profile_Custom_String_Info_Value { get; set; }

        /// <summary>
        /// The parameterless constructor lets Newtonsoft create an instance and then fill it
        /// through the property setters.
        /// </summary>
        public FriendProfileCustemStringInfo()
        {

        }

        public FriendProfileCustemStringInfo(string key, string value)
        {
            this.Friend_Profile_Custom_String_Info_Key = key;
            this.Friend_Profile_Custom_String_Info_Value = value;
        }
    }
}
