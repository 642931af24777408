using System.ComponentModel;

namespace Galvivel.Windows.TIMSdk.TIMEntity.Message.Elem
{
	/// <summary>
	/// 呼叫消息中的自定义消息子类型。
	/// </summary>
	public enum CallStatus
	{
		/// <summary>
		/// 发起方状态 = 1
		/// </summary>
		[Description("呼叫中...")]
		dialing = 1,
		/// <summary>
		/// 发起方状态 = 2 取消
		/// </summary>
		[Description("取消...")]
		Cancel = 2,
		/// <summary>
		/// 接收者状态 = 3
		/// </summary>
		[Description("已经连接")]
		Connected,
		/// <summary>
		/// 接收者状态 = 4
		/// </summary>
		[Description("未接通")]
		Refuse,
		/// <summary>
		/// 接收者状态 = 5
		/// </summary>
		[Description("挂断")]
		HandUp,
	}
}
