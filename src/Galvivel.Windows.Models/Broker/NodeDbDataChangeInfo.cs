using Newtonsoft.Json;
using System;

namespace Galvivel.Windows.Models.Broker
{
    /// <summary>
    /// The DateTimes are JsonIgnore. Each one is sent as a read-only long from
    /// ModelUtils.ConvertToUnixMillisecondTimestamp, under createTime, executionTime and
    /// updateTime, so setting the DateTime is the only way to change the sent value. error_msg is a
    /// public field, and Newtonsoft still serializes it as errorMsg. change_type starts at 1.
    /// retry_times and transaction_id are never serialized. zip_file_path has no attribute, so it
    /// keeps its own name as the key. report_flag uses 1 and 2, the same numbers as BrokerSyncType.
    /// </summary>
    public class NodeDbDataChangeInfo
    {
        /// <summary>
        /// 变更数据内容
        /// </summary>
        [JsonProperty("changeDataInfoUrl")]
        public string change_data_info { get; set; }

        /// <summary>
        /// 节点DB数据创建时间
        /// </summary>
        [JsonIgnore]
        public DateTime create_time { get; set; }

        /// <summary>
        /// 节点DB数据创建时间
        /// </summary>
        [JsonProperty("createTime")]
        public long createTime => ModelUtils.ConvertToUnixMillisecondTimestamp<long>(create_time);

        /// <summary>
        /// 数据版本
        /// </summary>
        [JsonProperty("dataVersion")]
        public long data_version { get; set; }

        /// <summary>
        /// 错误信息
        /// </summary>
        [JsonProperty("errorMsg")]
        public string error_msg;
        /// <summary>
        /// 节点DB数据执行时间
        /// </summary>
        [JsonIgnore]
        public DateTime execution_time { get; set; }

        /// <summary>
        /// 节点DB数据执行时间
        /// </summary>
        [JsonProperty("executionTime")]
        public long executionTime => ModelUtils.ConvertToUnixMillisecondTimestamp<long>(execution_time);
        /// <summary>
        /// 主键id
        /// </summary>
        [JsonProperty("id")]
        public string id { get; set; }

        /// <summary>
        /// 逻辑删除状态,0未删除,1已删除
        /// </summary>
        [JsonProperty("isDel")]
        public int isDel { get; set; }

        /// <summary>
        /// 节点,字典0：本地节点，自增正整数：业务节点
        /// </summary>
        [JsonProperty("node")]
        public string node { get; set; }

        /// <summary>
        /// 节点DB数据版本编号
        /// </summary>
        [JsonProperty("nodeDbVersion")]
        public string node_db_version { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty("remark")]
        public string remark { get; set; }

        //reportFlag 表示本次报数的业务类型 1 正常报数，2 失败报数
        /// <summary>
        /// 报数标志
        /// </summary>
        [JsonProperty("reportFlag")]
        public int report_flag { get; set; }

        /// <summary>
        /// 变更数据的数据表名
        /// </summary>
        [JsonProperty("tableName")]
        public string table_name { get; set; }

        /// <summary>
        /// 节点DB数据修改时间
        /// </summary>
        [JsonIgnore]
        public DateTime update_time { get; set; }

        /// <summary>
        /// 节点DB数据修改时间
        /// </summary>
        [JsonProperty("updateTime")]
        public long updateTime => ModelUtils.ConvertToUnixMillisecondTimestamp<long>(update_time);


        /// <summary>
        /// 变更类型
        /// </summary>
        [JsonProperty("changeType")]
        public int change_type { get; set; } = 1;

        /// <summary>
        /// IgnoreJson，错误重试时间
        /// </summary>
        [JsonIgnore]
        public int retry_times { get; set; }

        /// <summary>
        /// zip压缩文件路径
        /// </summary>
        public string zip_file_path { get; set; }

        /// <summary>
        /// IgnoreJson事务ID
        /// </summary>
        [JsonIgnore]
        public string transaction_id { get; set; }
    }
}
