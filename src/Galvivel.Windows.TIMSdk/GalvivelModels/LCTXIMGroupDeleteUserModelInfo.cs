namespace Galvivel.Windows.TIMSdk.GalvivelModels
{
	/// <summary>
	/// One kicked user's outcome, pairing a userID with its result flag.
	/// </summary>
	public class LCTXIMGroupDeleteUserModelInfo
	{
		/// <summary>
		/// 用户id
		/// </summary>
		public string userID { get; set; }
		/// <summary>
		/// 处理结果 0 失败 1 成功
		/// </summary>
		public int result { get; set; }
	}
}
