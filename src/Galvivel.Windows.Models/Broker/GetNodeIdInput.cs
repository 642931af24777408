namespace Galvivel.Windows.Models.Broker
{
    /// <summary>
    /// 根据机构ID和设备唯一标识获取节点ID入参实体
    /// </summary>
    public class GetNodeIdInput
    {
        /// <summary>
        /// 设备唯一id
        /// </summary>
        public string deviceUniqueId { get; set; }

        /// <summary>
        /// 机构id
        /// </summary>
        public string dataOwnerOrg { get; set; }
    }

    /// <summary>
    /// Reply to the node id lookup by device and organisation; it carries only the id.
    /// </summary>
    public class NodeIdOutputModel
    {
        public string id { get; set; }
    }
}
