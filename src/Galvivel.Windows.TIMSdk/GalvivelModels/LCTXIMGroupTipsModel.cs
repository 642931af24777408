namespace Galvivel.Windows.TIMSdk.GalvivelModels
{
	/// <summary>
	/// 群tips消息
	/// </summary>
	public class LCTXIMGroupTipsModel
	{
		/// <summary>
		/// 群组id
		/// </summary>
		public string groupId { get; set; }
		/// <summary>
		/// 消息类型 kTIMElem_GroupTips = 5
		/// </summary>
		public int type { get; set; }
		/// <summary>
		/// 操作人id
		/// </summary>
		public string userId { get; set; }
		/// <summary>
		/// 操作人昵称
		/// </summary>
		public string userName { get; set; }
	}
}
