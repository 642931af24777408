/*
 * Enumerations for the TIM SDK. Most of them take their values from position or from explicit
 * numbers, so reordering or renumbering changes what is exchanged as integers. Some carry only the
 * members this code names, and several are empty and serve only as type names.
 */
using System;
using System.ComponentModel;

namespace Galvivel.Windows.TIMSdk.TIMEnum
{
	/// <summary>
	/// 接口返回码（未列出的错误码以数字作为描述）
	/// </summary>
	public enum TIMResult
	{
		/// <summary>
		/// The Description text is the display wording for the code.
		/// </summary>
		[Description("成功")]
		ERR_SUCC = 0
	}

	/// <summary>
	/// 网络连接状态
	/// </summary>
	public enum TIMNetworkStatus
	{
		/// <summary>
		/// Implicit values 0–3 by position.
		/// </summary>
		kTIMConnected,
		kTIMDisconnected,
		kTIMConnecting,
		kTIMConnectFailed
	}

	/// <summary>
	/// 日志级别
	/// </summary>
	public enum TIMLogLevel
	{
		/// <summary>
		/// Implicit values 0 (Off) to 7 (Assert) by position.
		/// </summary>
		kTIMLog_Off,
		kTIMLog_Test,
		kTIMLog_Verbose,
		kTIMLog_Debug,
		kTIMLog_Info,
		kTIMLog_Warn,
		kTIMLog_Error,
		kTIMLog_Assert
	}

	/// <summary>
	/// 消息接收选项（由H5传入的整数转换）
	/// </summary>
	public enum TIMReceiveMessageOpt
	{
	}

	/// <summary>
	/// 好友申请未决类型
	/// </summary>
	public enum TIMFriendPendencyType
	{
		FriendPendencyTypeComeIn = 0
	}

	/// <summary>
	/// 好友类型
	/// </summary>
	public enum TIMFriendType
	{
		FriendTypeBoth = 1
	}

	/// <summary>
	/// 群提示类型
	/// </summary>
	public enum TIMGroupTipType
	{
		/// <summary>
		/// Implicit values 0–7 by position.
		/// </summary>
		kTIMGroupTip_None,
		kTIMGroupTip_Invite,
		kTIMGroupTip_Quit,
		kTIMGroupTip_Kick,
		kTIMGroupTip_SetAdmin,
		kTIMGroupTip_CancelAdmin,
		kTIMGroupTip_GroupInfoChange,
		kTIMGroupTip_MemberInfoChange
	}

	/// <summary>
	/// 加群选项
	/// </summary>
	public enum TIMGroupAddOption
	{
		kTIMGroupAddOpt_Any = 2
	}

	/// <summary>
	/// 图片质量级别
	/// </summary>
	public enum TIMImageLevel
	{
		kTIMImageLevel_Compression = 1
	}

	/// <summary>
	/// 修改群资料的项
	/// </summary>
	[Flags]
	public enum TIMGroupModifyInfoFlag : uint
	{
		/// <summary>
		/// Flags are combined with |. For example NAME | INTRODUCTION is 0x05, and SHUTUP_ALL is
		/// 0x100 (256).
		/// </summary>
		kTIMGroupModifyInfoFlag_None = 0,
		TIM_GROUP_MODIFY_INFO_FLAG_NAME = 0x01,
		TIM_GROUP_MODIFY_INFO_FLAG_NOTIFY = 0x01 << 1,
		TIM_GROUP_MODIFY_INFO_FLAG_INTRODUCTION = 0x01 << 2,
		TIM_GROUP_MODIFY_INFO_FLAG_FACE_URL = 0x01 << 3,
		TIM_GROUP_MODIFY_INFO_FLAG_SHUTUP_ALL = 0x01 << 8
	}

	// 以下类型只出现在SDK返回的json中，取值由SDK给出
	public enum TIMGroupType { }
	/// <summary>
	/// An enum with no members still holds any int by cast, and ToString then shows the number.
	/// </summary>
	public enum TIMGenderType { }
	public enum TIMProfileAddPermission { }
	public enum TIMFriendResponseAction { }
	public enum TIMFriendChangeType { }
	public enum TIMProfileChangeType { }
	public enum TIMOfflinePushFlag { }
	public enum TIMMsgStatus { }
	public enum TIMMsgPriority { }
	public enum TIMGroupTipGroupChangeFlag { }
	public enum TIMGroupReportType { }
	public enum TIMGroupMemberRole { }
	public enum TIMGroupMemberRoleFlag { }
	public enum TIMGroupMemberInfoFlag { }
}
