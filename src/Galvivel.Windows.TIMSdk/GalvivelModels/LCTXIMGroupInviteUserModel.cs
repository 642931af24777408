/*
 * Pairs a group id with a per-user invite result list; resultList is not initialized, so it stays
 * null until assigned.
 */
using System.Collections.Generic;

namespace Galvivel.Windows.TIMSdk.GalvivelModels
{
	public class LCTXIMGroupInviteUserModel
	{
		/// <summary>
		/// 群组ID
		/// </summary>
		public string groupId { get; set; }
		/// <summary>
		/// 每个成员的群邀请操作结果清单
		/// </summary>
		public List<LCTXIMGroupInviteUserModelInfo> resultList { get; set; }
	}
}
