/*
 * Shapes an incoming advanced message: an envelope with a message id and type, wrapping a data
 * object that holds the message type, content and priority. Every field is a plain string.
 */
namespace Galvivel.Windows.Models.AdvancedMessage
{
    public class AdvancedMessageReceiveModel
    {
        public AdvancedMessageReceiveDataModel data { get; set; }
        public string messageId { get; set; }
        public string type { get; set; }
    }

    public class AdvancedMessageReceiveDataModel
    {
        /// <summary>
        /// 消息类型
        /// </summary>
        public string msgType { get; set; }
        /// <summary>
        /// 消息内容
        /// </summary>
        public string msgContent { get; set; }
        /// <summary>
        /// 消息优先级;emergent：紧急；normal：一般；schedule：日程
        /// </summary>
        public string msgPriority { get; set; }
    }
}
