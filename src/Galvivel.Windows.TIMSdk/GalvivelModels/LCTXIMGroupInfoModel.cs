namespace Galvivel.Windows.TIMSdk.GalvivelModels
{
	/// <summary>
	/// Flattened group profile that also carries the current user's own membership data, such as
	/// role and jointime, so these values differ per viewer.
	/// </summary>
	public class LCTXIMGroupInfoModel
	{
		/// <summary>
		/// 群组ID
		/// </summary>
		public string groupId { get; set; }
		/// <summary>
		/// 群组类型
		/// </summary>
		public string groupType { get; set; }
		/// <summary>
		/// 群名称
		/// </summary>
		public string groupName { get; set; }
		/// <summary>
		/// 群公告
		/// </summary>
		public string notification { get; set; }
		/// <summary>
		/// 群简介
		/// </summary>
		public string introduction { get; set; }
		/// <summary>
		/// 群头像Url
		/// </summary>
		public string faceUrl { get; set; }
		/// <summary>
		/// 是否开启全员禁言
		/// </summary>
		public bool allMuted { get; set; }
		/// <summary>
		/// 群主
		/// </summary>
		public string owner { get; set; }
		/// <summary>
		/// 创建时间, Unix 时间戳
		/// </summary>
		public long createTime { get; set; }
		/// <summary>
		/// 群添加选项，允许任何人加入 = 2，需要身份验证 = 1，禁止任何人加入 = 0
		/// </summary>
		public int groupAddOpt { get; set; }
		/// <summary>
		/// Times of the last group-info change and the last message, kept as long like createTime.
		/// </summary>
		public long lastInfoTime { get; set; }
		public long lastMessageTime { get; set; }
		/// <summary>
		/// 当前群人数
		/// </summary>
		public int memberCount { get; set; }
		/// <summary>
		/// 当前群在线人数
		/// </summary>
		public int onlineCount { get; set; }
		/// <summary>
		/// 群人数最大值
		/// </summary>
		public int memberMaxCount { get; set; }
		/// <summary>
		/// 消息接收方式
		/// </summary>
		public int recvOpt { get; set; }
		/// <summary>
		/// 自己在群里的角色[群主：200, 管理员：300, 普通成员：400]
		/// </summary>
		public int role { get; set; }
		public bool muteUntil { get; set; }
		/// <summary>
		/// 自己在群里的入群时间
		/// </summary>
		public long jointime { get; set; }
	}
}
