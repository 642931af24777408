/*
 * Maps one row of the vd_broker_node_db_data_report_failure table and also defines its JSON shape.
 * Snake_case columns are renamed to camelCase keys. The three DateTime columns are hidden from
 * JSON and replaced by read-only millisecond Unix timestamps, which are computed on each
 * serialization. The two-argument constructor fills the table name, change type, timestamps and
 * is_del for a new failure record, and the empty constructor leaves everything at its default.
 */
using Galvivel.Windows.Models.Utilities;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Galvivel.Windows.Models.Database
{
    /// <summary>
    /// The Table attribute binds this class to the named database table for mappers that honor data
    /// annotations.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Schema.Table("vd_broker_node_db_data_report_failure")]
    public class BrokerNodeDbDataReportFailureEntity
    {
        /// <summary>
        /// Leaves every DateTime at DateTime.MinValue, so the timestamp properties convert from
        /// MinValue until the dates are set.
        /// </summary>
        public BrokerNodeDbDataReportFailureEntity()
        {
        }

        /// <summary>
        /// Reads DateTime.Now three times, so execution_time, create_time and update_time can
        /// differ by a few ticks. id, node and node_db_version stay null, and report_flag stays 0.
        /// </summary>
        public BrokerNodeDbDataReportFailureEntity(string tableName, int changeType)
        {
            table_name = tableName;
            change_type = changeType;
            execution_time = DateTime.Now;
            create_time = DateTime.Now;
            update_time = DateTime.Now;
            is_del = 0;
        }

        /// <summary>
        /// 主键
        /// </summary>
        [Key]
        [JsonProperty("id")]
        public string id { get; set; }

        /// <summary>
        /// 执行时间
        /// </summary>
        [JsonIgnore]
        public DateTime execution_time { get; set; }
        /// <summary>
        /// Computed from execution_time by ModelUtils each time it is read. It has no setter, so an
        /// executionTime key in incoming JSON is not written back into execution_time.
        /// </summary>
        [JsonProperty("executionTime")]
        public long executionTime => ModelUtils.ConvertToUnixMillisecondTimestamp<long>(execution_time);

        /// <summary>
        /// 表名
        /// </summary>
        [JsonProperty("tableName")]
        public string table_name { get; set; }

        /// <summary>
        /// 节点db数据库版本ID
        /// </summary>
        [JsonProperty("nodeDbVersion")]
        public string node_db_version { get; set; }

        /// <summary>
        /// 节点ID
        /// </summary>
        [JsonProperty("node")]
        public string node { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        [JsonIgnore]
        public DateTime create_time { get; set; }
        /// <summary>
        /// Derived from create_time on each read, in the same way as executionTime.
        /// </summary>
        [JsonProperty("createTime")]
        public long createTime => ModelUtils.ConvertToUnixMillisecondTimestamp<long>(create_time);

        /// <summary>
        /// 变更数据信息，内容为表对应的实体类json
        /// </summary>
        [JsonProperty("changeDataInfo")]
        public string change_data_info { get; set; }

        /// <summary>
        /// 是否删除，1:表示删除，0表示未删
        /// </summary>
        [JsonProperty("isDel")]
        public int is_del { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty("remark")]
        public string remark { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary>
        [JsonIgnore]
        public DateTime update_time { get; set; }
        /// <summary>
        /// Derived from update_time on each read. Changing update_time changes the serialized
        /// value.
        /// </summary>
        [JsonProperty("updateTime")]
        public long updateTime => ModelUtils.ConvertToUnixMillisecondTimestamp<long>(update_time);

        /// <summary>
        /// 上报标志 1:表示已经上报到中心数据库，0表示未上报到中心数据，2表示上报时失败
        /// </summary>
        [JsonProperty("reportFlag")]
        public int report_flag { get; set; }

        /// <summary>
        /// 数据版本
        /// </summary>
        [JsonProperty("dataVersion")]
        public long data_version { get; set; }

        /// <summary>
        /// 变动类型（1:新增，2：修改，3：删除）
        /// </summary>
        [JsonProperty("changeType")]
        public int change_type { get; set; }

        /// <summary>
        /// 上报方式（1:api实时上报，2：文件方式，上报到oss）
        /// </summary>
        [JsonProperty("reportType")]
        public int report_type { get; set; }

        /// <summary>
        /// 消费中心库失败失败原因描述
        /// </summary>
        [JsonProperty("errorMsg")]
        public string error_msg { get; set; }

    }
}
