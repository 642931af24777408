using Galvivel.Windows.TIMSdk.TIMEnum;
using Newtonsoft.Json;

namespace Galvivel.Windows.TIMSdk.GalvivelModels
{
	/// <summary>
	/// Flattened message handed to the app. elemType decides which of the element objects is
	/// meaningful.
	/// </summary>
	public class LCTXIMMessageModel
	{
		/// <summary>
		/// 消息唯一ID
		/// </summary>
		public long uniqueId { get; set; }
		/// <summary>
		/// 消息ID
		/// </summary>
		public string msgId { get; set; }
		/// <summary>
		/// 消息时间戳
		/// </summary>
		public long timestamp { get; set; }
		/// <summary>
		/// 发送者
		/// </summary>
		public string sender { get; set; }
		/// <summary>
		/// 发送者用户名
		/// </summary>
		public string nickName { get; set; }
		/// <summary>
		/// 发送者备注
		/// </summary>
		public string friendRemark { get; set; }
		/// <summary>
		/// 发送者群名片
		/// </summary>
		public string nameCard { get; set; }
		/// <summary>
		/// 发送者头像
		/// </summary>
		public string faceUrl { get; set; }

		/// <summary>
		/// 群组ID（message所属的目标）
		/// </summary>
		public string groupId { get; set; }

		/// <summary>
		/// 用户ID（message所属的目标）
		/// </summary>
		public string userId { get; set; }

		/// <summary>
		/// 消息SEQ
		/// </summary>
		public ulong seq { get; set; }
		/// <summary>
		/// 消息发送状态 查看TIMMsgStatus
		/// </summary>
		public int status { get; set; }
		/// <summary>
		/// 本条消息是否自己发送
		/// </summary>
		public bool isSelf { get; set; }
		/// <summary>
		/// 消息是否已读
		/// </summary>
		public bool isRead { get; set; }
		/// <summary>
		/// 消息是否对端已读
		/// </summary>
		public bool isPeerRead { get; set; }
		/// <summary>
		/// 消息类型 查看TIMElemType
		/// </summary>
		public int elemType { get; set; }

		/// <summary>
		/// 消息会话类型 c2c/group
		/// </summary>
		[JsonIgnore]
		public TIMConvType Message_Conv_Type { get; set; }

		/// <summary>
		/// There is no field for image, sound, file or the other element types, so their content is
		/// not carried by this model.
		/// </summary>
		public LCTXIMTextElemModel textElem { get; set; }
		public LCTXIMCustomElemModel customElem { get; set; }
		public LZTXIMGroupTipsElemModel groupTipsElem { get; set; }
		/// <summary>
		/// All three elements are created up front, so consumers can read any of them without null
		/// checks, whatever elemType is.
		/// </summary>
		public LCTXIMMessageModel()
		{
			textElem = new LCTXIMTextElemModel();
			customElem = new LCTXIMCustomElemModel();
			groupTipsElem = new LZTXIMGroupTipsElemModel();
		}
	}
}
