namespace Galvivel.Windows.TIMSdk.GalvivelModels
{
	/// <summary>
	/// Member entry reused in member lists and group tips. role uses the same 200/300/400 codes as
	/// LCTXIMGroupInfoModel.role.
	/// </summary>
	public class LCTXIMGroupMemberInfoModel
	{
		/// <summary>
		/// 成员用户id
		/// </summary>
		public string userId { get; set; }
		/// <summary>
		/// 成员昵称
		/// </summary>
		public string nickName { get; set; }
		/// <summary>
		/// 好友备注
		/// </summary>
		public string friendRemark { get; set; }
		/// <summary>
		/// 成员群名片
		/// </summary>
		public string nameCard { get; set; }
		/// <summary>
		/// 成员头像URL
		/// </summary>
		public string faceUrl { get; set; }
		/// <summary>
		/// 成员角色[群主：200, 管理员：300, 普通成员：400]
		/// </summary>
		public int role { get; set; }
		/// <summary>
		/// 禁言结束时间
		/// </summary>
		public long muteUntil { get; set; }
		/// <summary>
		/// 入群时间
		/// </summary>
		public long joinTime { get; set; }
	}
}
