namespace Galvivel.Windows.AppBusiness.Communication.Outputs
{
    /// <summary>
    /// 数据变化通知消息
    /// </summary>
    public class DataChangeNoticeModel
    {
        /// <summary>
        /// 变化类型
        /// 1表示广播消息
        /// 2表示短剧视频
        /// </summary>
        public int type { get; set; }
    }
}
