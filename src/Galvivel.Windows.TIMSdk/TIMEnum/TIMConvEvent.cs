using System.ComponentModel;

namespace Galvivel.Windows.TIMSdk.TIMEnum
{
	/// <summary>
	///  会话的变更类型
	///  类型说明:
	///  kTIMConvEvent_Add: 会话新增, 例如收到一条新消息, 产生一个新的会话是事件触发
	///  kTIMConvEvent_Del: 会话删除, 例如自己删除某会话时会触发
	///  kTIMConvEvent_Update: 会话更新, 会话内消息的未读计数变化和收到新消息时触发
	/// </summary>
	public enum TIMConvEvent
	{
		/// <summary>
		/// Explicit values 0 to 2. Description holds display text and does not affect the stored
		/// numbers.
		/// </summary>
		[Description("会话新增,例如收到一条新消息,产生一个新的会话是事件触发")]
		kTIMConvEvent_Add = 0,
		[Description("会话删除,例如自己删除某会话时会触发")]
		kTIMConvEvent_Del = 1,
		[Description("会话更新,会话内消息的未读计数变化和收到新消息时触发")]
		kTIMConvEvent_Update = 2
	}
}
