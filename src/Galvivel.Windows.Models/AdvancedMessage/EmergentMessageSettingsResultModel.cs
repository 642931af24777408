using System.Collections.Generic;

namespace Galvivel.Windows.Models.AdvancedMessage
{
    /// <summary>
    /// No constructor creates either list. Each stays null when the response leaves it out, so
    /// check it before iterating.
    /// </summary>
    public class AdvancedMessageSettingsResultModel
    {
        /// <summary>
        /// 消息类型列表
        /// </summary>
        public List<string> channelList { get; set; }

        /// <summary>
        /// 消息类型设置列表
        /// </summary>
        public List<MessageTypeSetting> messageTypeSettingList {get;set;}
    }

    /// <summary>
    /// One display rule per message type, identified by typeCode. Text size and colours stay
    /// strings, so any format check happens where they are used.
    /// </summary>
    public class MessageTypeSetting
    {
        /// <summary>
        /// 高级消息设置表(AppAdvancedMessageSetting)表Id
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// 消息类型唯一编码
        /// </summary>
        public string typeCode { get; set; }
        /// <summary>
        /// 提示框类型;sergent:遮挡;schedule:日程
        /// </summary>
        public string displayType { get; set; }
        /// <summary>
        /// 提示停留时间
        /// </summary>
        public int displaySecond { get; set; }
        /// <summary>
        /// 提示文字的大小
        /// </summary>
        public string textSize { get; set; }
        /// <summary>
        /// 提示文字的颜色
        /// </summary>
        public string textColor { get; set; }
        /// <summary>
        /// 提示框的颜色
        /// </summary>
        public string backgroundColor { get; set; }
        /// <summary>
        /// 消息提醒前操作;voice:声音
        /// </summary>
        public string beforeAction { get; set; }
        /// <summary>
        /// 消息提醒后的操作;voice:声音
        /// </summary>
        public string afterAction { get; set; }
        ///<summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }
    }
}
