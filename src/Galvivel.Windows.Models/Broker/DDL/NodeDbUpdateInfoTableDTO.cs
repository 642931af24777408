/*
 * Describes a table change in a node schema update, carrying its column changes together with the
 * table name, previous name and remark.
 */
using System;
using System.Collections.Generic;

namespace Galvivel.Windows.Models.Broker.DDL
{
    /// <summary>
    /// 节点DB数据修改数据dto
    /// </summary>
    public class NodeDbUpdateInfoTableDTO
    {
        /// <summary>
        /// columns has no initializer, so it stays null until it is set or deserialised.
        /// </summary>
        public List<NodeDbUpdateInfoColumn> columns { get; set; }

        public System.DateTime createTime { get; set; }

        public string databaseName { get; set; }

        public string id { get; set; }

        public Nullable<int> isDel { get; set; }

        public string nodeDbUpdateInfo { get; set; }

        public string oldTableName { get; set; }

        public Nullable<int> operateType { get; set; }

        public string remark { get; set; }

        public string tableName { get; set; }

        public string tableRemark { get; set; }

        public System.DateTime updateTime { get; set; }
    }
}
