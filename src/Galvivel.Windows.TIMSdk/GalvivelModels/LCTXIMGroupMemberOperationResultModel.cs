namespace Galvivel.Windows.TIMSdk.GalvivelModels
{
	/// <summary>
	/// Generic per-member outcome. result follows the same 0/1 convention as the invite and kick
	/// entries.
	/// </summary>
	public class LCTXIMGroupMemberOperationResultModel
	{
		/// <summary>
		/// 成员id
		/// </summary>
		public string userId { get; set; }
		/// <summary>
		/// 操作结果 0 失败 1 成功
		/// </summary>
		public int result { get; set; }
	}
}
