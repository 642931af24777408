/*
 * Two data models. One counts failures for a node id. The other describes one database change on a
 * node, with snake_case names, DateTime stamps, a data_version and a retry_times counter. The
 * change model's constructor is empty, so every field starts at its default: null strings, zero
 * numbers and DateTime.MinValue.
 */
using System;

namespace Galvivel.Windows.AppBusiness.Communication.Outputs
{
    /// <summary>
    /// 报告OSS数据失败数据模型
    /// </summary>
    public class ReportOssFailedDataModel
    {
        /// <summary>
        /// 数据失败次数
        /// </summary>
        public int count { get; set; }

        /// <summary>
        /// 节点ID
        /// </summary>
        public string nodeId { get; set; }
    }

    /// <summary>
    /// 节点数据库数据变更信息模型
    /// </summary>
    public class BrokerNodeDbDataChangeInfoModel
    {
        public BrokerNodeDbDataChangeInfoModel()
        {

        }

        public string id { get; set; }
        public DateTime execution_time { get; set; }
        public string table_name { get; set; }
        public string node_db_version { get; set; }
        public string node { get; set; }
        public DateTime create_time { get; set; }
        public string change_data_info { get; set; }
        public int is_del { get; set; }
        public string remark { get; set; }
        public DateTime update_time { get; set; }
        public int report_flag { get; set; }
        public long data_version { get; set; }
        public int change_type { get; set; }
        public string zip_file_path { get; set; }
        public int retry_times { get; set; }
    }
}
