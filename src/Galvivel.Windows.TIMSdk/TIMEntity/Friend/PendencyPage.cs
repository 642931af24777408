using Newtonsoft.Json;
using System.Collections.Generic;

namespace Galvivel.Windows.TIMSdk.TIMEntity.Friend
{
	/// <summary>
	/// 好友分页结果
	/// </summary>
	public class PendencyPage
	{
		/// <summary>
		/// 好友申请最新的时间
		/// </summary>
		[JsonProperty("pendency_page_start_time")]
		public long Pendency_Page_Start_Time { get; set; }
		/// <summary>
		/// 好友申请列表的翻阅进度
		/// </summary>
		[JsonProperty("pendency_page_unread_num")]
		public int Pendency_Page_Unread_Num { get; set; }
		/// <summary>
		/// 当前申请列表中的序列号，每次查询都会以该序列号开始返回，如果该序列号大于服务器记录的最大序列，则以服务器记录的最大序列为主并返回
		/// </summary>
		[JsonProperty("pendency_page_current_seq")]
		public int Pendency_Page_Current_Seq { get; set; }
		/// <summary>
		/// 好友申请列表
		/// </summary>
		[JsonProperty("pendency_page_pendency_info_array")]
		public List<FriendAddPendencyInfo> Pendency_Page_Pendency_Info_Array { get; set; }
	}
}
