using System.ComponentModel;

namespace Galvivel.Windows.TIMSdk.TIMEntity.Message.Elem
{
	/// <summary>
	/// 消息类型
	/// </summary>
	public enum CallType
	{
		/// <summary>
		/// 音频 === 1
		/// </summary>
		[Description("语音")]
		AudioCall = 1,
		/// <summary>
		/// 视频 === 2
		/// </summary>
		[Description("视频")]
		VideoCall,
	}
}
