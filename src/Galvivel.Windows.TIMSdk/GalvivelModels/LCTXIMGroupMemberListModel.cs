/*
 * Holds one page of group members together with the sequence that starts the next page.
 */
using System.Collections.Generic;

namespace Galvivel.Windows.TIMSdk.GalvivelModels
{
	public class LCTXIMGroupMemberListModel
	{
		/// <summary>
		/// 群成员信息列表
		/// </summary>
		public List<LCTXIMGroupMemberInfoModel> list { get; set; }

		/// <summary>
		/// 下一次拉取成员列表的基准位置；等于0表示拉取完成。
		/// </summary>
		public int nextSeq { get; set; }

		public LCTXIMGroupMemberListModel()
		{
			// The list starts empty rather than null, so a page with no members can be enumerated
			// without a null check.
			list = new List<LCTXIMGroupMemberInfoModel>();
		}
	}
}
