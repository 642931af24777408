using System.Collections.Generic;

namespace Galvivel.Windows.Models.Broker
{
    /// <summary>
    /// 数据库表数据变动上报输入
    /// </summary>
    public class ReportDataChangeInfoParamInput
    {
        /// <summary>
        /// 节点ID
        /// </summary>
        public string nodeId { get; set; }

        /// <summary>
        /// 数据库变动信息集合
        /// </summary>
        public List<NodeDbDataChangeInfo> changeInfos { get; set; }
    }
}
