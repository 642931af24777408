/*
 * Records one table data change as a row of vd_broker_node_db_data_change_info. Each snake_case
 * column maps to a camelCase JSON name, so the same object serves as a database row and as a JSON
 * payload. Besides table name and change type, it carries node and data versions, a report flag, a
 * retry count, a zip file path and a transaction id alongside its timestamps.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Dynamic;


namespace Galvivel.Windows.Models.Database
{
    [Table("vd_broker_node_db_data_change_info")]
    public class BrokerNodeDbDataChangeInfoEntity
    {

        /// <summary>
        /// Leaves every field at its default, so all three times are DateTime.MinValue and is_del
        /// is 0.
        /// </summary>
        public BrokerNodeDbDataChangeInfoEntity()
        { 
        }
        /// <summary>
        /// Fills only the table name, change type, the three times and the deleted flag. Id, node,
        /// versions, flags and paths stay unset.
        /// </summary>
        public BrokerNodeDbDataChangeInfoEntity(string tableName,int changeType)
        {
            this.table_name = tableName;
            this.change_type = changeType;
            // DateTime.Now is read three times, so execution, create and update times can differ
            // by a few ticks; all three are local time, not UTC.
            this.execution_time = DateTime.Now;
            this.create_time = DateTime.Now;
            this.update_time = DateTime.Now;
            this.is_del = 0;
        }
        /// <summary>
        /// Primary key; neither constructor assigns it.
        /// </summary>
        [Key]
        [JsonProperty("id")]
        public string id { get; set; }
        /// <summary>
        /// 客户端执行时间
        /// </summary>
        [JsonProperty("executionTime")]
        public DateTime execution_time { get; set; }
        /// <summary>
        /// 修改变更表名称
        /// </summary>
        [JsonProperty("tableName")]
        public string table_name { get; set; }
        /// <summary>
        /// node中这个表的版本号，按照此版本号，获取node这个数据表的通讯流水号
        /// </summary>
        [JsonProperty("nodeDbVersion")]
        public string node_db_version { get; set; }
        /// <summary>
        /// 客户端id
        /// </summary>
        [JsonProperty("node")]
        public string node { get; set; }

        [JsonProperty("createTime")]
        public DateTime create_time { get; set; }

        /// <summary>
        /// 数据变更业务唯一ID
        /// </summary>
        [JsonProperty("changeDataInfo")]
        public string change_data_info { get; set; }

        [JsonProperty("isDel")]
        public int is_del { get; set; }
        [JsonProperty("remark")]
        public string remark { get; set; }
        [JsonProperty("updateTime")]
        public DateTime update_time { get; set; }
        /// <summary>
        /// 已经上传的标记
        /// </summary>
        [JsonProperty("reportFlag")]
        public int report_flag { get; set; }
        [JsonProperty("dataVersion")]
        public long data_version { get; set; }
        [JsonProperty("changeType")]
        public int change_type { get; set; }
        [JsonProperty("zipFilePath")]
        public string zip_file_path { get; set; }
        [JsonProperty("retryTimes")]
        public int retry_times { get; set; }
        /// <summary>
        /// 事务id
        /// </summary>
        [JsonProperty("transactionId")]
        public string transaction_id { get; set; }
    }
}
