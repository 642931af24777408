/*
 * Builds a group-modify request. The constructor fixes the group id and starts the modify mask
 * from the None flag. Each AddModifyItem call ORs one TIMGroupModifyInfoFlag into that mask, and
 * the value properties carry the new contents.
 */
using Galvivel.Windows.TIMSdk.TIMEnum;
using Newtonsoft.Json;
using System;

namespace Galvivel.Windows.TIMSdk.TIMEntity.Group
{
    public class TIMSetGroupInfo
    {
        public TIMSetGroupInfo(string groupId)
        {
            kTIMGroupModifyInfoParamModifyFlag = Convert.ToUInt32(TIMGroupModifyInfoFlag.kTIMGroupModifyInfoFlag_None);
            kTIMGroupModifyInfoParamGroupId = groupId;
        }

        [JsonProperty("group_modify_info_param_group_id")]
        public string kTIMGroupModifyInfoParamGroupId { get; set; }

        [JsonProperty("group_modify_info_param_modify_flag")]
        public uint kTIMGroupModifyInfoParamModifyFlag { get; set; }

        [JsonProperty("group_modify_info_param_group_name")]
        public string kTIMGroupModifyInfoParamGroupName { get; set; }

        [JsonProperty("group_modify_info_param_notification")]
        public string kTIMGroupModifyInfoParamNotification { get; set; }

        [JsonProperty("group_modify_info_param_introduction")]
        public string kTIMGroupModifyInfoParamIntroduction { get; set; }

        [JsonProperty("group_modify_info_param_face_url")]
        public string kTIMGroupModifyInfoParamFaceUrl { get; set; }

        [JsonProperty("group_modify_info_param_is_shutup_all")]
        public bool kTIMGroupModifyInfoParamIsShutupAll { get; set; }
        /// <summary>
        /// Bitwise OR makes repeat calls with the same flag harmless and gives no way to clear a
        /// bit. For example, a mask of 0b01 combined with a flag worth 0b10 becomes 0b11.
        /// Convert.ToUInt32 throws OverflowException for a negative enum value.
        /// </summary>
        public void AddModifyItem(TIMGroupModifyInfoFlag type)
        {
            this.kTIMGroupModifyInfoParamModifyFlag |= Convert.ToUInt32(type);
        }
    }
}
