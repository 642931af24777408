/*
 * Maps rows of the vd_broker_node_db_data_report_failure table, keyed by the string id marked as
 * primary key. Each row holds a data change that failed to report: the table and node it belongs
 * to, the node database version, the serialized change data and the error message, with integer
 * fields for report flag, data version, change type and report type.
 */
using System;
using Galvivel.Windows.Common;
using Galvivel.DataAccess.Entities;

namespace Galvivel.Windows.Broker.Models.Entity
{
    [Table("vd_broker_node_db_data_report_failure", "数据上报失败信息")]
    public class vd_broker_node_db_data_report_failure
    {
        /// <summary>
        /// 主键
        /// </summary>
        [Column(IsPrimaryKey = true)]
        public string id { get; set; }

        /// <summary>
        /// 报部时间
        /// </summary>
        public DateTime? execution_time { get; set; }

        /// <summary>
        /// 表名
        /// </summary>
        public string table_name { get; set; }

        /// <summary>
        /// 节点数据库版本
        /// </summary>
        public string node_db_version { get; set; }

        /// <summary>
        /// 驿站号
        /// </summary>
        public string node { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime? create_time { get; set; }

        /// <summary>
        /// 变更数据
        /// </summary>
        public string change_data_info { get; set; }

        /// <summary>
        /// 是否删除
        /// </summary>
        public long is_del { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }

        /// <summary>
        /// Typed as object, unlike create_time, so readers must cast it before using it as a time.
        /// </summary>
        public object update_time { get; set; }

        public int report_flag { get; set; }

        public int data_version { get; set; }

        public int change_type { get; set; }

        public object retry_times { get; set; }

        public string error_msg { get; set; }

        public int report_type { get; set; }
    }
}
