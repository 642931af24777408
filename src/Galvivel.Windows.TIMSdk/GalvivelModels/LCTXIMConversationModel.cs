namespace Galvivel.Windows.TIMSdk.GalvivelModels
{
	/// <summary>
	/// 会话对象
	/// </summary>
	public class LCTXIMConversationModel
	{
		/// <summary>
		/// 会话类型
		/// </summary>
		public int type { get; set; }
		/// <summary>
		/// 会话id
		/// type为TIMConvType.kTIMConv_C2C时包含"c2c_" + userId
		/// type为TIMConvType.kTIMConv_Group时包含"group_" + groupId
		/// </summary>
		public string conversationId { get; set; }
		/// <summary>
		/// 会话用户id
		/// </summary>
		public string userId { get; set; }
		/// <summary>
		/// 会话群组id
		/// </summary>
		public string groupId { get; set; }

		/// <summary>
		/// 会话群组名称
		/// </summary>
		public string groupName { get; set; }
		/// <summary>
		/// 会话群组类型
		/// </summary>
		public string groupType { get; set; }
		/// <summary>
		/// 会话显示名称
		/// </summary>
		public string showName { get; set; }
		/// <summary>
		/// 会话头像URL
		/// </summary>
		public string faceUrl { get; set; }
		/// <summary>
		/// 会话未读消息总数
		/// </summary>
		public int unreadCount { get; set; }
		/// <summary>
		/// 消息接收方式
		/// </summary>
		public long recvOpt { get; set; }
		/// <summary>
		/// 会话置顶标志
		/// </summary>
		public bool isPinned { get; set; }
		/// <summary>
		/// 会话内的最后一条消息
		/// </summary>
		public LCTXIMMessageModel lastMessage { get; set; }
	}
}
