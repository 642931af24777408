/*
 * Describes a node as a tree of plain objects. The node record holds a list of node databases and
 * one failure-strategy object, and each node database holds its own lists of change-table configs
 * and database infos. Nothing here builds or validates the tree, and no collection is initialized,
 * so each list stays null until assigned.
 */
using System;
using System.Collections.Generic;

namespace Galvivel.Windows.Models.Broker
{
    public class NodeBaseInfoOutput
    {
        public DateTime createTime { get; set; }
        public string deviceUniqueId { get; set; }
        public string id { get; set; }
        public int isCenter { get; set; }
        public int isDel { get; set; }
        public string nodeCcAccount { get; set; }
        public string nodeCcPwd { get; set; }
        public List<NodeDbDTO> nodeDbDTOS { get; set; }
        public string nodeName { get; set; }
        public string nodeNo { get; set; }
        public int releaseFlag { get; set; }
        public string remark { get; set; }
        /// <summary>
        /// The node has one strategy object rather than a list of them, so a single retry setting
        /// applies per node.
        /// </summary>
        public NodeDbConsumeMsgFailureStrategyDTO strategyDTO { get; set; }
        public DateTime updateTime { get; set; }
    }

    public class NodeDbDTO
    {
        public List<NodeDbChangeTableConfigDTO> changeTableConfigDTOS { get; set; }
        public DateTime createTime { get; set; }
        public string dataOwnerOrg { get; set; }
        public string id { get; set; }
        public List<NodeDbInfo> infos { get; set; }
        public int isDel { get; set; }
        public string name { get; set; }
        public int releaseFlag { get; set; }
        public string remark { get; set; }
        public DateTime updateTime { get; set; }
    }

    public class NodeDbChangeTableConfigDTO
    {
        public DateTime createTime { get; set; }
        public string id { get; set; }
        public int isDel { get; set; }
        /// <summary>
        /// matchingStr and matchingType are free strings, and this class defines no allowed values
        /// for them.
        /// </summary>
        public string matchingStr { get; set; }
        public string matchingType { get; set; }
        public string nodeDb { get; set; }
        public string remark { get; set; }
        public string type { get; set; }
        public DateTime updateTime { get; set; }
    }

    public class NodeDbInfo
    {
        public DateTime createTime { get; set; }
        public string dbName { get; set; }
        public string id { get; set; }
        public int isDel { get; set; }
        /// <summary>
        /// isSyncDb, like the isDel flags, is an int rather than a bool, so values other than 0 and
        /// 1 can be represented and are not rejected here.
        /// </summary>
        public int isSyncDb { get; set; }
        public string node { get; set; }
        public string nodeDb { get; set; }
        public string remark { get; set; }
        public DateTime updateTime { get; set; }
    }

    public class NodeDbConsumeMsgFailureStrategyDTO
    {
        public DateTime createTime { get; set; }
        public string id { get; set; }
        public int isDel { get; set; }
        public string node { get; set; }
        public string remark { get; set; }
        /// <summary>
        /// retryNum is a plain int with no range enforced here, so zero or negative values pass
        /// through unchanged.
        /// </summary>
        public int retryNum { get; set; }
        public DateTime updateTime { get; set; }
    }
}
