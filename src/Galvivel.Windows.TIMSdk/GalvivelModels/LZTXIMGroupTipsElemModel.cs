namespace Galvivel.Windows.TIMSdk.GalvivelModels
{
	/// <summary>
	/// Group tips element. opMember has no default and may be null.
	/// </summary>
	public class LZTXIMGroupTipsElemModel
	{
		/// <summary>
		/// 群组id
		/// </summary>
		public string groupId { get; set; }
		/// <summary>
		/// 消息类型
		/// </summary>
		public int type { get; set; }
		/// <summary>
		/// 群成员数量发生变化
		/// </summary>
		public int memberCount { get; set; }
		/// <summary>
		/// 操作人
		/// </summary>
		public LCTXIMGroupMemberInfoModel opMember { get; set; }
	}
}
