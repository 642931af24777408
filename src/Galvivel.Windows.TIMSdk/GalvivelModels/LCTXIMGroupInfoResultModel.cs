namespace Galvivel.Windows.TIMSdk.GalvivelModels
{
	public class LCTXIMGroupInfoResultModel
	{
		/// <summary>
		/// 群处理结果 0-成功，1-失败
		/// </summary>
		public int resultCode { get; set; }
		/// <summary>
		/// 结果说明
		/// </summary>
		public string resultMsg { get; set; }
		/// <summary>
		/// 群信息
		/// </summary>
		public LCTXIMGroupInfoModel info { get; set; }

		public LCTXIMGroupInfoResultModel()
		{
			// info is created up front, so a failed result still exposes an empty object, not
			// null.
			info = new LCTXIMGroupInfoModel();
		}
	}
}
