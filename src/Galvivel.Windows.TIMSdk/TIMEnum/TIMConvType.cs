/*
 * Numbers conversation kinds from 0 to 3; 0 means invalid and is also the default value of an
 * unset field.
 */
using System.ComponentModel;

namespace Galvivel.Windows.TIMSdk.TIMEnum
{
	/// <summary>
	/// 会话类型类型
	/// </summary>
	public enum TIMConvType
	{
		[Description("无效会话")]
		kTIMConv_Invalid = 0,
		[Description("个人会话")]
		kTIMConv_C2C = 1,
		[Description("群组会话")]
		kTIMConv_Group = 2,
		[Description("系统会话")]
		kTIMConv_System = 3
	}

}
