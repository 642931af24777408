/*
 * Extends Elem with a profile change notice mapped from JSON. It holds a TIMProfileChangeType, the
 * identifier of the user it came from, and a UserProfileItem with the profile data.
 */
using Galvivel.Windows.TIMSdk.TIMEnum;
using Galvivel.Windows.TIMSdk.TIMEntity.UserProfile;
using Newtonsoft.Json;

namespace Galvivel.Windows.TIMSdk.TIMEntity.Message.Elem
{
    public class ProfileChangeElem : Elem
    {
        [JsonProperty("profile_change_elem_change_type")]
        public TIMProfileChangeType Profile_Change_Elem_Change_Type { get; set; }

        [JsonProperty("profile_change_elem_from_identifer")]
        public string Profile_Change_Elem_From_Identifer { get; set; }

        [JsonProperty("profile_change_elem_user_profile_item")]
        public UserProfileItem Profile_Change_Elem_User_Profile_Item { get; set; }
    }
}
