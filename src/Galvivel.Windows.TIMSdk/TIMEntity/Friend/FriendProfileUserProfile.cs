/*
 * Describes a friend's user profile. Each property is mapped to a snake_case JSON key through a
 * Newtonsoft JsonProperty attribute, so renaming a C# property does not change the serialized
 * form.
 */
using Galvivel.Windows.TIMSdk.TIMEntity.UserProfile;
using Galvivel.Windows.TIMSdk.TIMEnum;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Galvivel.Windows.TIMSdk.TIMEntity.Friend
{
    public class FriendProfileUserProfile
    {
		/// <summary>
		/// Newtonsoft writes enums such as this one as numbers by default, unless a string
		/// converter is applied elsewhere.
		/// </summary>
		[JsonProperty("user_profile_add_permission")]
		public TIMProfileAddPermission User_Profile_Add_Permission { get; set; }

		[JsonProperty("user_profile_birthday")]
		public int User_Profile_Birthday { get; set; }

		[JsonProperty("user_profile_face_url")]
		public string User_Profile_Face_Url { get; set; }

		[JsonProperty("user_profile_gender")]
		public TIMGenderType User_Profile_Gender { get; set; }

		[JsonProperty("user_profile_identifier")]
		public string User_Profile_Identifier { get; set; }

		[JsonProperty("user_profile_language")]
		public string User_Profile_Language { get; set; }

		[JsonProperty("user_profile_level")]
		public int User_Profile_Level { get; set; }

		[JsonProperty("user_profile_location")]
		public string User_Profile_Location { get; set; }

		[JsonProperty("user_profile_nick_name")]
		public string User_Profile_Nick_Name { get; set; }

		[JsonProperty("user_profile_role")]
		public int User_Profile_Role { get; set; }

		[JsonProperty("user_profile_self_signature")]
		public string User_Profile_Self_Signature { get; set; }

		/// <summary>
		/// This list has no initializer, so it is null when the JSON lacks this key or when the
		/// object is built in code without setting it.
		/// </summary>
		[JsonProperty("user_profile_custom_string_array")]
		public List<UserProfileCustemStringInfo> User_Profile_Custom_String_Array { get; set; }
	}
}
