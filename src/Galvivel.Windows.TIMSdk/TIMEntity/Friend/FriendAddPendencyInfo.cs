/*
 * Carries one friend-add pendency record mapped through JsonProperty keys. Next to the identifier,
 * nickname, source and wording that FriendAddPendency also has, it adds a pendency type and an add
 * time.
 */
using Galvivel.Windows.TIMSdk.TIMEnum;
using System;
using Newtonsoft.Json;

namespace Galvivel.Windows.TIMSdk.TIMEntity.Friend
{
    public  class FriendAddPendencyInfo
    {
        [JsonProperty("friend_add_pendency_info_type")]
        public TIMFriendPendencyType InfoType { get; set; }

        [JsonProperty("friend_add_pendency_info_identifier")]
        public string InfoIdentifier { get; set; }

        [JsonProperty("friend_add_pendency_info_nick_name")]
        public string InfoNickName { get; set; }

        /// <summary>
        /// Held as a 64-bit integer, so a value beyond the 32-bit range still fits without
        /// overflow.
        /// </summary>
        [JsonProperty("friend_add_pendency_info_add_time")]
        public Int64 InfoAddTime { get; set; }

        [JsonProperty("friend_add_pendency_info_add_source")]
        public string InfoAddSource { get; set; }

        [JsonProperty("friend_add_pendency_info_add_wording")]
        public string InfoAddWording { get; set; }

    }
}
