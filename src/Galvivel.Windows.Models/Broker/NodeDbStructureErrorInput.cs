/*
 * Records one column-level mismatch found while checking a node database structure. It holds the
 * column's name, type, key, charset, collation and comment, the table it belongs to, the error
 * text and a report status. All of these are settable properties with no logic.
 */
using System;

namespace Galvivel.Windows.Models.Broker
{
    public class NodeDbStructureErrorInput
    {
        /// <summary>
        /// checkTime is a separate timestamp from createTime and updateTime, and nothing here ties
        /// the three together.
        /// </summary>
        public DateTime checkTime { get; set; }
        public string columnCharacterName { get; set; }
        public string columnCollationName { get; set; }
        public string columnComment { get; set; }
        public string columnKey { get; set; }
        public string columnName { get; set; }
        public string columnType { get; set; }
        public DateTime createTime { get; set; }
        /// <summary>
        /// 错误原因
        /// </summary>
        public string errorMsg { get; set; }
        /// <summary>
        /// id is a string key, and nothing here generates it.
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// 是否删除:1表示删除，0表示为删除
        /// </summary>
        public int isDel { get; set; }

        /// <summary>
        /// 节点id
        /// </summary>
        public string node { get; set; }

        /// <summary>
        /// 节点DB数据版本id
        /// </summary>
        public string nodeDbVersion { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }

        /// <summary>
        /// 是否上报, 1表示已经上报,0表示未上报，2表示上报失败
        /// </summary>
        public int reportFlag { get; set; }

        /// <summary>
        /// sheet表注释
        /// </summary>
        public string tableComment { get; set; }

        /// <summary>
        /// 表名称
        /// </summary>
        public string tableName { get; set; }
        public DateTime updateTime { get; set; }

        
    }
}
