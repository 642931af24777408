using System;
using System.Collections.Generic;
using Galvivel.Windows.TIMSdk.GalvivelModels;
using Galvivel.Windows.TIMSdk.TIMEntity.Group;
using Galvivel.Windows.TIMSdk.TIMEnum;

namespace Galvivel.Windows.TIMSdk.EventHelper
{
	/// <summary>
	/// 事件解析器。负责将所有从C ++过来的事件格式化、赋值、转出到事件的处理方法 EventHandle 内
	/// </summary>
	public static class TimEventHelper
	{
		/// <summary>
		/// 会话变更通知被触发
		/// </summary>
		public static Action<TIMConvEvent, List<LCTXIMConversationModel>> TimNewConvNotify { get; set; }

		/// <summary>
		/// 创建会话完成回调
		/// </summary>
		public static Action<LCTXIMConversationModel> TimConvCreateCallBack { get; set; }

		/// <summary>
		/// 会话的本地缓存被更新
		/// </summary>
		public static Action<List<LCTXIMConversationModel>, int> TimLocalConvList { get; set; }

		/// <summary>
		/// Every slot in this class is a settable static Action. Assigning replaces whatever
		/// handler was there, and a slot never assigned is null, so code raising the event must
		/// null-check it before invoking. The int argument is passed through unchanged; this class
		/// gives it no meaning.
		/// </summary>
		public static Action<int> TimDeleteConvCallback { get; set; }
		/// <summary>
		/// 发送消息完成回调
		/// </summary>
		public static Action<TimResultModel, List<LCTXIMMessageModel>> TimSendMsg { get; set; }
		/// <summary>
		/// 本地消息记录拉取完成回调
		/// </summary>
		public static Action<TimResultModel, List<LCTXIMMessageModel>> TimMsgGetMsgList { get; set; }

		/// <summary>
		/// 用户收到在线推送的新消息通知后，会通过此接口回调给用户。
		/// </summary>
		public static Action<int, List<LCTXIMMessageModel>> TimRecvNewMsg { get; set; }

		/// <summary>
		/// 消息删除操作返回回调
		/// </summary>
		public static Action<TimResultModel, string> TIMMsgListDelete { get; set; }

		/// <summary>
		/// 收到了直播链接
		/// </summary>
		public static Action<string, long> TIMReceiveLiveLink { get; set; }

		/// <summary>
		/// 会话置顶操作结果回调
		/// </summary>
		public static Action<TimResultModel> TIMConvPinConversation { get; set; }

		/// <summary>
		/// 设置单聊消息接收选项结果回调
		/// </summary>
		public static Action<TimResultModel> TIMMsgSetC2CReceiveMessageOpt { get; set; }

		/// <summary>
		/// 设置群聊消息接收选项结果回调
		/// </summary>
		public static Action<TimResultModel> TIMMsgSetGroupReceiveMessageOpt { get; set; }

		/// <summary>
		/// 清理会话的未读消息计数的结果返回
		/// </summary>
		public static Action<TimResultModel> TIMConvCleanConversationUnreadMessageCount { get; set; }

		/// <summary>
		/// 登录事件回调
		/// </summary>
		public static Action<TimResultModel> TimLoginCallback { get; set; }

		/// <summary>
		/// 被触发 网络当前的连接状态
		/// </summary>
		public static Action<TIMNetworkStatus> TimNetworkStatusChanged { get; set; }

		/// <summary>
		/// 当前用户被踢下线，此时可以 UI 提示用户，并再次调用 TIMManager::login 函数重新登录
		/// </summary>
		public static Action TimKickedOfflineNotifyEvent { get; set; }

		/// <summary>
		/// 被触发 在线时票据过期：此时可以通过重新生成 sig
		/// </summary>
		public static Action TIMUserSigExpiredCallbackEvent { get; set; }

		/// <summary>
		/// 获取用户资料信息回调。拿到的结果是 LCTXIMUserInfoModel。
		/// 非好友的用户资料，请使用 getUsersInfo 获取。
		/// </summary>
		public static Action<int, List<LCTXIMUserInfoModel>> TimGetUserProfileList { get; set; }

		/// <summary>
		/// 创建群组成功后的回调
		/// </summary>
		public static Action<TimResultModel, TimCreateGroupResult> TimCreateGroupCallback { get; set; }

		/// <summary>
		/// 根据群组 id 获取群组信息
		/// </summary>
		public static Action<List<LCTXIMGroupInfoResultModel>, int> TimGetGroupInfoList { get; set; }

		/// <summary>
		/// TIM退出群组后的回调
		/// </summary>
		public static Action<int> TimQuitGroupCallback { get; set; }

		/// <summary>
		/// TIM群修改资料后的回调
		/// </summary>
		public static Action<LCTXIMGroupInfoModel, int> TimSetGroupAttribute { get; set; }

		/// <summary>
		/// 获取群成员列表后的回调
		/// </summary>
		public static Action<LCTXIMGroupMemberListModel, int> TimGetGroupMemberList { get; set; }
		/// <summary>
		/// Has the same signature as TimSetGroupAttribute but is a separate slot, so a handler
		/// attached to one is never invoked through the other. The class is static, so each slot
		/// holds one process-wide handler shared by every caller. Combining with += reads and
		/// writes the property in two steps, so concurrent subscribers can overwrite each other.
		/// </summary>
		public static Action<LCTXIMGroupInfoModel, int> GroupModifyGroupInfo { get; set; }

		/// <summary>
		/// 监听群 Tips 事件通知
		/// </summary>
		public static Action<LCTXIMGroupTipsModel> TimGroupTipEventNotice { get; set; }

		/// <summary>
		/// 群组相关操作的失败回调
		/// </summary>
		public static Action<TimResultModel> TimCallFailed { get; set; }
		/// <summary>
		/// 邀请好友加入群聊回调 0成功 1失败
		/// </summary>
		public static Action<LCTXIMGroupInviteUserModel, int> TimGroupInviteUserToGroup { get; set; }
		/// <summary>
		/// 踢出群成员 0成功 1失败
		/// </summary>
		public static Action<LCTXIMGroupDeleteUserModel, int> TimGroupDeleteUserToGroup { get; set; }
		/// <summary>
		/// 获取已加入群列表后的回调
		/// </summary>
		public static Action<List<LCTXIMGroupInfoModel>, int> TimGetJoinedGroupList { get; set; }
		/// <summary>
		/// 消息已读上报结果回调
		/// </summary>
		public static Action<TimResultModel> TIMMsgReportReaded { get; set; }
	}
}
