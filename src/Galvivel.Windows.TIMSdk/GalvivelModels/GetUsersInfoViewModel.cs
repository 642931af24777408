using Galvivel.Windows.TIMSdk.TIMEntity;

namespace Galvivel.Windows.TIMSdk.GalvivelModels
{
	/// <summary>
	/// Request shape for fetching user profiles. userIDList has no default and starts null.
	/// </summary>
	public class GetUsersInfoViewModel
	{
		/// <summary>
		/// 用户 id 清单
		/// </summary>
		public string[] userIDList { get; set; }
	}
}
