using Galvivel.Windows.Models.Communication;

namespace Galvivel.Windows.Models.Broker
{
    /// <summary>
    /// 获取节点下线失效数据时间参数
    /// </summary>
    public class OffLineDateInput
    {
        /// <summary>
        /// 节点ID
        /// </summary>
        public string nodeId { get; set; }
    }

    /// <summary>
    /// 节点下线失效数据时间结果
    /// </summary>

    public class OffLineDateOutput
    {
        /// <summary>
        /// 下线失效数据时间，值为大于这个时间的数据点
        /// </summary>
        public string offLineTime { get; set; }
    }
}
