namespace Galvivel.Windows.TIMSdk.GalvivelModels
{
	/// <summary>
	/// Flattened user profile. gender and allowType stay plain ints rather than enums, so their
	/// codes pass through unchanged.
	/// </summary>
	public class LCTXIMUserInfoModel
	{
		/// <summary>
		/// 用户 id。
		/// </summary>
		public string userId { get; set; }
		/// <summary>
		/// 用户昵称
		/// </summary>
		public string nickName { get; set; }
		/// <summary>
		/// 用户头像url
		/// </summary>
		public string faceUrl { get; set; }
		/// <summary>
		/// 个性化签名
		/// </summary>
		public string selfSignature { get; set; }
		/// <summary>
		/// 性别
		/// </summary>
		public int gender { get; set; }
		/// <summary>
		/// 加好友验证方式
		/// </summary>
		public int allowType { get; set; }
	}
}
