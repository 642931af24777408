/*
 * Maps a pending friend-add request to and from JSON. Each string property is bound by its
 * JsonProperty attribute to a snake_case key, so the key strings, not the C# names, must match the
 * payload.
 */
using Galvivel.Windows.TIMSdk.TIMEnum;
using Newtonsoft.Json;

namespace Galvivel.Windows.TIMSdk.TIMEntity.Friend
{
    public  class FriendAddPendency
    {
        [JsonProperty("friend_add_pendency_identifier")]
        public string  Friend_Add_Pendency_Identifier { get; set; }

        [JsonProperty("friend_add_pendency_nick_name")]
        public string  Friend_Add_Pendency_Nick_Name { get; set; }

        [JsonProperty("friend_add_pendency_add_source")]
        public string Friend_Add_Pendency_Add_Source { get; set; }

        [JsonProperty("friend_add_pendency_add_wording")]
        public string Friend_Add_Pendency_Add_Wording { get; set; }

    }
}
