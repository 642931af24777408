/*
 * Lists result flags for handling a group member, each with a Description text; it is internal, so
 * only this assembly can use it.
 */
using System.ComponentModel;

namespace Galvivel.Windows.TIMSdk.TIMEnum
{
	/// <summary>
	/// 处理群成员结果标记
	/// </summary>
	internal enum HandleGroupMemberResult
	{
		[Description("失败")]
		kTIMGroupMember_HandledErr = 0,
		[Description("成功")]
		kTIMGroupMember_HandledSuc = 1,
		[Description("已是群成员")]
		kTIMGroupMember_Included = 2,
		[Description("已发送邀请")]
		kTIMGroupMember_Invited = 3,
	}


}
