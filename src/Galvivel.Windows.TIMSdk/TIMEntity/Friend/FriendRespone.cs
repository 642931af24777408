using Galvivel.Windows.TIMSdk.TIMEnum;
using Newtonsoft.Json;

namespace Galvivel.Windows.TIMSdk.TIMEntity.Friend
{
	/// <summary>
	/// TIMFriend 查询结果应答。
	/// </summary>
	public class FriendRespone
	{
		/// <summary>
		/// 好友 id
		/// </summary>
		[JsonProperty("friend_response_identifier")]
		public string Friend_Response_Identifier { get; set; }

		/// <summary>
		/// 对于删除、修改好友备注名和修改分组名操作成功与否标记：true 为成功，false 为失败；<br />
		///
		/// 对于查询好友结果标记：
		/// <list type="bullet">
		/// <item><description>kTIMFriend_Response_NotFriend：非好友；</description></item>
		/// <item><description>kTIMFriend_Response_IsFriend：好友；</description></item>
		/// <item><description>kTIMFriend_Response_PendencyExist：已经申请为好友，等待审核；</description></item>
		/// <item><description>kTIMFriend_Response_InBlackList：在对方的黑名单中；</description></item>
		/// <item><description>kTIMFriend_Response_BothWay：互为好友。</description></item>
		/// </list>
		/// 对于检查好友结果标记：<br />（图示 A-B，A 检查 B）
		/// <list type="bullet">
		/// <item><description>kTIM_Friend_Check_Result_CheckResult_BothWay：双向好友；</description></item>
		/// <item><description>kTIM_Friend_Check_Result_CheckResult_AWayB：A->B 好友；</description></item>
		/// <item><description>kTIM_Friend_Check_Result_CheckResult_BWayA：B->A 好友；</description></item>
		/// <item><description>kTIM_Friend_Check_Result_CheckResult_NoRelation：非好友。</description></item>
		/// </list>
		/// 对于拉取好友资料结果标记：
		/// <list type="bullet">
		/// <item><description>kTIM_Friend_Profile_GetResult_Normal：拉取成功；</description></item>
		/// <item><description>kTIM_Friend_Profile_GetResult_NotFriend：不是好友（username 为非好友的标识符）；</description></item>
		/// </list>
		/// 对于修改好友资料结果标记：
		/// <list type="bullet">
		/// <item><description>kTIM_Friend_Profile_ModResult_Normal：修改成功；</description></item>
		/// <item><description>kTIM_Friend_Profile_ModResult_NotFriend：不是好友（username 为非好友的标识符）；</description></item>
		/// </list>
		/// 对于设置好友分组结果标记：
		/// <list type="bullet">
		/// <item><description>kTIM_Friend_Group_Operation_Normal：设置成功；</description></item>
		/// <item><description>kTIM_Friend_Group_Operation_NotFriend：不是好友（username 为非好友的标识符）；</description></item>
		/// <item><description>kTIM_Friend_Group_Operation_GroupIsOverLimit：超出群组个数限制</description></item>
		/// </list>
		/// </summary>
		[JsonProperty("friend_response_action")]
		public TIMFriendResponseAction Friend_Response_Action { get; set; }
		/// <summary>
		/// 备注名
		/// </summary>
		[JsonProperty("friend_response_remark")]
		public string Friend_Response_Remark { get; set; }
		/// <summary>
		/// 分组名，allGroup 表示全部组，defaultGroup 表示默认组，后面的为组名。
		/// </summary>
		[JsonProperty("friend_response_group_name")]
		public string Friend_Response_Group_Name { get; set; }

		/// <summary>
		/// With no parameterless constructor, Json.NET deserializes through this one. Its parameter
		/// names match no JSON key, so it receives defaults and the public setters then fill the
		/// properties.
		/// </summary>
		public FriendRespone(string identifier, TIMFriendResponseAction responseAction, string remark)
		{
			Friend_Response_Identifier = identifier;
			Friend_Response_Action = responseAction;
			// Friend_Response_Group_Name is not a parameter, so it stays null unless it is set
			// afterwards.
			Friend_Response_Remark = remark;
		}
	}
}
