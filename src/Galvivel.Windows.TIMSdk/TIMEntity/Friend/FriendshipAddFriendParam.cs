using Galvivel.Windows.TIMSdk.TIMEnum;
using Newtonsoft.Json;

namespace Galvivel.Windows.TIMSdk.TIMEntity.Friend
{
	/// <summary>
	/// 添加好友的配置选项。
	/// 当添加单个好友的时候当返回码为 30539、30542 或者 30546 时，需要将 getRequestDetailInfo 接口返回 TIMAddFriendRequest 的 UserData 中序列化。
	/// </summary>
	public class FriendshipAddFriendParam
	{
		/// <summary>
		/// 用户 id
		/// </summary>
		[JsonProperty("friendship_add_friend_param_identifier")]
		public string Identifier { get; set; }

		/// <summary>
		/// 添加好友类型：分为单向和双向。
		/// 查看 TIMFriendType：https://comm.qq.com/immsdk/doc/wp-official_account/TencentIMSDK_Refence_Windows/WIN/_t_i_m_friend.html
		/// </summary>
		[JsonProperty("friendship_add_friend_param_friend_type")]
		public TIMFriendType FriendType { get; set; }

		/// <summary>
		/// 好友备注
		/// </summary>
		[JsonProperty("friendship_add_friend_param_remark")]
		public string Remark { get; set; }

		/// <summary>
		/// 群名称
		/// </summary>
		[JsonProperty("friendship_add_friend_param_group_name")]
		public string GroupName { get; set; }

		/// <summary>
		/// 加好友来源。
		/// </summary>
		[JsonProperty("friendship_add_friend_param_add_source")]
		public string AddSource { get; set; }
		/// <summary>
		/// 加好友附言。
		/// </summary>
		[JsonProperty("friendship_add_friend_param_add_wording")]
		public string AddWording { get; set; }

		/// <summary>
		/// GroupName is left null. FriendType and AddSource get fixed defaults that the caller can
		/// override after construction.
		/// </summary>
		public FriendshipAddFriendParam(string identifier, string remark, string addWording)
		{
			Identifier = identifier;
			Remark = remark;
			AddWording = addWording;
			FriendType = TIMFriendType.FriendTypeBoth; // 默认双向添加
			// Fixed source tag sent with every add request built through this constructor.
			AddSource = "Windows";
		}
	}
}
