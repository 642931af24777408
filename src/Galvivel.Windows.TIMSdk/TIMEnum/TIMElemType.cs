namespace Galvivel.Windows.TIMSdk.TIMEnum
{
	/// <summary>
	/// 元素类型
	/// </summary>
	public enum TIMElemType
	{
		/// <summary>
		/// Values are implicit from 0, so kTIMElem_GroupTips is 5. Inserting a member shifts every
		/// later number stored in elemType.
		/// </summary>
		kTIMElem_Text,    // 文本
        kTIMElem_Image,   // 图片
        kTIMElem_Sound,   // 声音
        kTIMElem_Custom,  // 自定义
        kTIMElem_File,    // 文件
        kTIMElem_GroupTips,// 群Tips
        kTIMElem_Face,    // 表情
        kTIMElem_Location,// 地理位置
        kTIMElem_GroupReport,// 群事件通知(revoke:撤回 ,joinGroupNotification_TipMessage:加好友，updateGroupNotification_TipMessage:群添加成员,updateGroupNotification_RenameGroup:群重新改名)
        kTIMElem_Video,   // 视频
        kTIMElem_FriendChange,   // 好友状态改变 （添加好友|删除好友）
        kTIMElem_ProfileChange,  // 个人资产改变

	}
}
