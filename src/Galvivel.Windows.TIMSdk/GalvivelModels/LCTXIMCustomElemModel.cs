namespace Galvivel.Windows.TIMSdk.GalvivelModels
{
	/// <summary>
	/// Custom message payload. data, desc and extension are plain strings and are not parsed here.
	/// </summary>
	public class LCTXIMCustomElemModel
	{
		/// <summary>
		/// 自定义消息数据
		/// </summary>
		public string data { get; set; }
		/// <summary>
		/// 自定义消息描述信息
		/// </summary>
		public string desc { get; set; }
		/// <summary>
		/// 扩展字段
		/// </summary>
		public string extension { get; set; }
	}
}
