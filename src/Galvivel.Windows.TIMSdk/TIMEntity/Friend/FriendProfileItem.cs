/*
 * Collects the editable parts of a friend profile as a JSON-mapped object: remark, group names and
 * custom strings. Each Update method sets exactly one part, and any part never set stays null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Galvivel.Windows.TIMSdk.TIMEntity.Friend
{
    public  class FriendProfileItem
    {

        [JsonProperty("friend_profile_item_remark")]
        public string Friend_Profile_Item_Remark { get; set; }

        [JsonProperty("friend_profile_item_group_name_array")]
        public string[] Friend_Profile_Item_Group_Name_Array { get; set; }

        [JsonProperty("friend_profile_item_custom_string_array")]
        public List<FriendProfileCustemStringInfo> Friend_Profile_Item_Custom_String_Array { get; set; }

        public FriendProfileItem()
        {

        }

        public void UpdateRemark(string remark)
        {
            Friend_Profile_Item_Remark = remark;
        }

        public void UpdateGroupNameArray(string[] groupNameArray)
        {
            Friend_Profile_Item_Group_Name_Array = groupNameArray;
        }

        /// <summary>
        /// Stores the caller's list reference, not a copy, so later changes to that list show up in
        /// this item. UpdateGroupNameArray does the same with its array.
        /// </summary>
        public void UpdateCustomStringArray(List<FriendProfileCustemStringInfo> customStringArray)
        {
            Friend_Profile_Item_Custom_String_Array = customStringArray;
        }
    }
}
