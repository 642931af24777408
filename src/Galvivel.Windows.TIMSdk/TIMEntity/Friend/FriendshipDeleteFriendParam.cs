/*
 * Builds the options for deleting friends: the ids to remove, plus a friendship type that the
 * constructor sets to FriendTypeBoth.
 */
using Galvivel.Windows.TIMSdk.TIMEnum;
using Newtonsoft.Json;

namespace Galvivel.Windows.TIMSdk.TIMEntity.Friend
{
	/// <summary>
	/// 删除好友的配置选项
	/// </summary>
	public class FriendshipDeleteFriendParam
	{
		/// <summary>
		/// 选择类型：单向好友、双向好友或者单向双向好友。
		/// 查看 TIMFriendType：https://comm.qq.com/immsdk/doc/wp-official_account/TencentIMSDK_Refence_Windows/WIN/_t_i_m_friend.html
		/// </summary>
		[JsonProperty("friendship_delete_friend_param_friend_type")]
		public TIMFriendType FriendType { get; set; }
		/// <summary>
		/// 用户 id 清单
		/// </summary>
		[JsonProperty("friendship_delete_friend_param_identifier_array")]
		public string[] IdentifierArray { get; set; }

		public FriendshipDeleteFriendParam(string[] identifierArray)
		{
			// Only the array reference is stored, so later changes the caller makes to the array
			// show up here, and a null argument stays null.
			IdentifierArray = identifierArray;
			// FriendType can still be changed through its setter after construction.
			FriendType = TIMFriendType.FriendTypeBoth; // 默认双向好友
		}
	}
}
