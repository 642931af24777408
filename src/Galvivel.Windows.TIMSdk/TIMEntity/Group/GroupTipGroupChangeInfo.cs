/*
 * Pairs a TIMGroupTipGroupChangeFlag with a string value. GroupTipsElem carries a list of these
 * entries.
 */
using Galvivel.Windows.TIMSdk.TIMEnum;
using Newtonsoft.Json;

namespace Galvivel.Windows.TIMSdk.TIMEntity.Group
{
    public class GroupTipGroupChangeInfo
    {
        [JsonProperty("group_tips_group_change_info_flag")]
        public TIMGroupTipGroupChangeFlag Group_Tips_Group_Change_Info_Flag { get; set; }

        [JsonProperty("group_tips_group_change_info_value")]
        public string Group_Tips_Group_Change_Info_Value { get; set; }
    }
}
