/*
 * Pairs a friend identifier with a FriendProfileItem, both bound to JSON keys.
 */
using Newtonsoft.Json;

namespace Galvivel.Windows.TIMSdk.TIMEntity.Friend
{
    public  class FriendProfileUpdate
    {
        [JsonProperty("friend_profile_update_identifier")]
        public string Friend_Profile_Update_Identifier { get; set; }

        [JsonProperty("friend_profile_update_item")]
        public FriendProfileItem Friend_Profile_Update_Item { get; set; }

    }
}
