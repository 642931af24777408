/*
 * Pairs a group id with a per-user kick result list; resultList is not initialized, so it stays
 * null until assigned.
 */
using System.Collections.Generic;

namespace Galvivel.Windows.TIMSdk.GalvivelModels
{
	public class LCTXIMGroupDeleteUserModel
	{
		/// <summary>
		/// 群组id
		/// </summary>
		public string groupId { get; set; }
		/// <summary>
		/// 每个成员的群踢出操作结果清单
		/// </summary>
		public List<LCTXIMGroupDeleteUserModelInfo> resultList { get; set; }
	}
}
