/*
 * Builds the options for fetching friend requests page by page: the request type, a start
 * sequence, a start time and a page size.
 */
using Galvivel.Windows.TIMSdk.TIMEnum;
using Newtonsoft.Json;

namespace Galvivel.Windows.TIMSdk.TIMEntity.Friend
{
	/// <summary>
	/// 获取好友申请列表的配置选项
	/// </summary>
	public class FriendshipGetPendencyListParam
	{
		/// <summary>
		/// 申请类型：收到的好友申请、发出的好友申请或者收到和发出的好友申请。
		/// 查看 TIMFriendPendencyType：https://comm.qq.com/immsdk/doc/wp-official_account/TencentIMSDK_Refence_Windows/WIN/_t_i_m_friend.html
		/// </summary>
		[JsonProperty("friendship_get_pendency_list_param_type")]
		public TIMFriendPendencyType Friendship_Get_Pendency_List_Param_Type { get; set; }

		/// <summary>
		/// 客户端当前已拉取的最大序列号，若是本地记录的序列号则可以仅读取增量的数据，若不是则表示全量拉取，从第一页第一条开始返回。
		/// </summary>
		[JsonProperty("friendship_get_pendency_list_param_start_seq")]
		public int friendship_get_pendency_list_param_start_seq { get; set; } = 0;

		/// <summary>
		/// 客户端当前已拉取的最大申请时间，用于校验本地记录数据的正确性，不一致则全量拉取，服务端返回从第一页第一条开始返回。
		/// 默认为 0 第一次拉取
		/// </summary>
		[JsonProperty("friendship_get_pendency_list_param_start_time")]
		public int Friendship_Get_Pendency_List_Param_Start_Time { get; set; } = 0;

		/// <summary>
		/// 分页拉好友申请列表，每页申请数量，最大不能超过 15 个。
		/// 默认为 15
		/// </summary>
		[JsonProperty("friendship_get_pendency_list_param_limited_size")]
		public int Friendship_Get_Pendency_List_Param_Limited_Size { get; set; } = 15;

		/// <summary>
		/// Only the sequence and the type come from the caller. Start time keeps 0 and page size
		/// keeps 15 from their property initializers, which run before this body. For example, new
		/// FriendshipGetPendencyListParam(0, t) serializes start_seq 0, start_time 0 and
		/// limited_size 15.
		/// </summary>
		public FriendshipGetPendencyListParam(int seq, TIMFriendPendencyType tIMFriendPendency)
		{
			friendship_get_pendency_list_param_start_seq = seq;
			Friendship_Get_Pendency_List_Param_Type = tIMFriendPendency;
		}
	}
}
