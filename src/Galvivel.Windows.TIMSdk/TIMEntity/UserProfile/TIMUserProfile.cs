/*
 * Defines user profile data in two shapes that share one custom key/value pair type. UserProfile
 * is the typed form nested in Message and GroupReportElem: gender and add-permission are enums,
 * while language, birthday, level and role are ints. UserProfileItem carries the same kinds of
 * fields under user_profile_item_* keys but holds every scalar as a string, gender and permission
 * included, so values move between the two shapes only through explicit conversion. Both keep
 * custom fields as a list of UserProfileCustemStringInfo, each a key string and a value string.
 * Neither class validates anything, and the custom list can hold duplicate keys because a List
 * keeps every pair in order.
 */
using System.Collections.Generic;
using Galvivel.Windows.TIMSdk.TIMEnum;
using Newtonsoft.Json;
using Galvivel.Windows.TIMSdk.Util;
using Newtonsoft.Json.Linq;
using Galvivel.Windows.TIMSdk.TIMEntity.Message.Elem;
namespace  Galvivel.Windows.TIMSdk.TIMEntity.UserProfile
{
    /// <summary>
    /// All properties except the custom string list have a JsonProperty.
    /// user_profile_custom_string_array has none, so its JSON key is just the C# name; it matches
    /// the snake_case convention only through that spelling, and renaming the property would change
    /// the key. User_Profile_Identifier is a single string, one user per profile object. Under
    /// Json.NET's default settings the enum fields are written as numbers, and absent keys leave
    /// the ints and enums at zero and the strings and list null. Birthday is a plain int, with no
    /// date format enforced by this class.
    /// </summary>
    public class UserProfile
    {
        /// <summary>
        /// 需要获取的 Identifier 列表
        /// </summary>
        [JsonProperty(PropertyName = "user_profile_identifier")]
        public string User_Profile_Identifier { get; set; }

        /// <summary>
        /// 昵称
        /// </summary>
        [JsonProperty(PropertyName = "user_profile_nick_name")]
        public string User_Profile_Nick_Name { get; set; }
        /// <summary>
        /// 性别
        /// </summary>
        [JsonProperty(PropertyName = "user_profile_gender")]
        public TIMGenderType User_Profile_Gender { get; set; }

        /// <summary>
        /// 头像 URL
        /// </summary>
        [JsonProperty(PropertyName = "user_profile_face_url")]
        public string User_Profile_Face_Url { get; set; }

        /// <summary>
        /// 个性签名
        /// </summary>
        [JsonProperty(PropertyName = "user_profile_self_signature")]
        public string User_Profile_Self_Signature { get; set; }
        /// <summary>
        /// 加好友方式
        /// </summary>
        [JsonProperty(PropertyName = "user_profile_add_permission")]
        public TIMProfileAddPermission User_Profile_Add_Permission { get; set; }

        /// <summary>
        /// 地区
        /// </summary>
        [JsonProperty(PropertyName = "user_profile_location")]
        public string User_Profile_Location { get; set; }

        /// <summary>
        /// 语言
        /// </summary>
        [JsonProperty(PropertyName = "user_profile_language")]
        public int User_Profile_Language { get; set; }

        /// <summary>
        /// 生日
        /// </summary>
        [JsonProperty(PropertyName = "user_profile_birthday")]
        public int User_Profile_Birthday { get; set; }
        /// <summary>
        /// 等级
        /// </summary>
        [JsonProperty(PropertyName = "user_profile_level")]
        public int User_Profile_Level { get; set; }

        /// <summary>
        /// 角色
        /// </summary>
        [JsonProperty(PropertyName = "user_profile_role")]
        public int User_Profile_Role { get; set; }

        /// <summary>
        /// 用户自定义字符串数组(自定义资料字段)
        /// </summary>
        public List<UserProfileCustemStringInfo> user_profile_custom_string_array { get; set; }

    }

    /// <summary>
    /// 自定义资料
    /// </summary>
    public class UserProfileCustemStringInfo
    {
        /// <summary>
        /// 自定义字段的 key
        /// </summary>
        [JsonProperty(PropertyName = "user_profile_custom_string_info_key")]
        public string User_Profile_Custom_String_Info_Key { get; set; }

        /// <summary>
        /// 自定义字段的 value
        /// </summary>
        [JsonProperty(PropertyName = "user_profile_custom_string_info_value")]
        public string User_Profile_Custom_String_Info_Value { get; set; }


    }

    /// <summary>
    /// 用户信息资料
    /// </summary>
    public class UserProfileItem
    {
        /// <summary>
        /// 昵称
        /// </summary>
        [JsonProperty(PropertyName = "user_profile_item_nick_name")]
        public string user_profile_item_nick_name { get; set; }
        /// <summary>
        /// 性别
        /// </summary>
        [JsonProperty(PropertyName = "user_profile_item_gender")]
        public string User_Profile_Item_Gender { get; set; }

        /// <summary>
        /// 头像 URL
        /// </summary>
        [JsonProperty(PropertyName = "user_profile_item_face_url")]
        public string User_Profile_Item_Face_Url { get; set; }

        /// <summary>
        /// 个性签名
        /// </summary>
        [JsonProperty(PropertyName = "user_profile_item_self_signature")]
        public string user_profile_item_self_signature { get; set; }

        /// <summary>
        /// 加好友方式
        /// </summary>
        [JsonProperty(PropertyName = "user_profile_item_add_permission")]
        public string User_Profile_Item_Add_Permission { get; set; }

        /// <summary>
        /// 地区
        /// </summary>
        [JsonProperty(PropertyName = "user_profile_item_location")]
        public string User_Profile_Item_Location { get; set; }

        /// <summary>
        /// 语言
        /// </summary>
        [JsonProperty(PropertyName = "user_profile_item_language")]
        public string User_Profile_Item_Language { get; set; }

        /// <summary>
        /// 生日
        /// </summary>
        [JsonProperty(PropertyName = "user_profile_item_birthday")]
        public string User_Profile_Item_Birthday { get; set; }

        /// <summary>
        /// 等级
        /// </summary>
        [JsonProperty(PropertyName = "user_profile_item_level")]
        public string User_Profile_Item_Level { get; set; }

        /// <summary>
        /// 角色
        /// </summary>
        [JsonProperty(PropertyName = "user_profile_item_role")]
        public string User_Profile_Item_Role { get; set; }
        /// <summary>
        /// 用户自定义字符串数组(自定义资料字段)
        /// </summary>
        [JsonProperty(PropertyName = "user_profile_item_custom_string_array")]
        public List<UserProfileCustemStringInfo> User_Profile_Item_Custom_String_Array { get; set; }

    }




}
