using Galvivel.DataAccess.Entities;
using Galvivel.Windows.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Galvivel.Windows.Broker.Models
{
    /// <summary>
    /// 记售相关表-记录表
    /// </summary>
    public class BusinessMessageRecordDetails
    {
        /// <summary>
        /// id, remark and msg have no JsonProperty and are written under their C# names, unlike the
        /// renamed members below.
        /// </summary>
        public string id { get; set; }

        public string remark { get; set; }

        [JsonProperty("businessMsgRecordType")]
        public string business_msg_record_type { get; set; }

        /// <summary>
        /// The blank line between the attribute and the property changes nothing. The attribute
        /// still applies to business_data_id, and the same holds for ca_organize_id and is_del
        /// below.
        /// </summary>
        [JsonProperty("businessDataId")]

        public string business_data_id { get; set; }

        /// <summary>
        /// Local-only value; flag never appears in JSON in either direction.
        /// </summary>
        [JsonIgnore]
        public int flag { get; set; }

        public string msg { get; set; }

        [JsonProperty("caOrganizeId")]

        public string ca_organize_id { get; set; }

        [JsonProperty("isDel")]

        public int is_del { get; set; }

        /// <summary>
        /// Excluded so the record carries its time only as msgCreateTime.
        /// </summary>
        [JsonIgnore]
        public DateTime create_time { get; set; }

        /// <summary>
        /// Has no JsonProperty, so it is written under this exact name. It is read-only and derived
        /// from create_time, which is itself never serialized, so it cannot carry a time in from
        /// JSON.
        /// </summary>
        public long msgCreateTime
        {
            get
            {
                return ModelUtils.ConvertToUnixMillisecondTimestamp<long>(create_time);
            }
        }
    }

    /// <summary>
    /// 全量下载CheckUpdateOrInsertDateHandle使用
    /// </summary>
    public class CheckUpdateOrInsertModel
    {
        public string id { get; set; }

        /// <summary>
        /// update_time is kept as the raw string, so no date parsing or time-zone conversion
        /// happens on it.
        /// </summary>
        public string update_time { get; set; }
    }
    /// <summary>
    /// 请求方数据变更发送消息模型
    /// </summary>
    public class DataChangeNoticeModel
    {
        /// <summary>
        /// 0 代表终止 1 代表开始
        /// </summary>
        public int type { get; set; }
    }

    /// <summary>
    /// 查询版本数据变更总数结果
    /// </summary>
    public class DbDataChangeInfoTotalNumOutput
    {
        /// <summary>
        /// 数据包列表
        /// </summary>
        public object downloads { get; set; }

        /// <summary>
        /// 数据包总数
        /// </summary>
        public long totalNum { get; set; }
    }
    /// <summary>
    /// Internal wrapper whose list serializes under the key "list".
    /// </summary>
    class FailureEntityListModel
    {
        public List<BrokerNodeDbDataReportFailureEntity> list { get; set; }
    }
    /// <summary>
    /// Table maps the class to vd_broker_node_db_data_report_failure. Properties keep their
    /// snake_case names, while JsonProperty supplies the camelCase names used in JSON.
    /// </summary>
    [Table("vd_broker_node_db_data_report_failure", "数据库变更表")]
    public class BrokerNodeDbDataReportFailureEntity
    {
  
        /// <summary>
        /// Declaring the two-argument constructor removes the implicit parameterless one. This
        /// explicit one keeps plain construction available to callers and to serializers or mappers
        /// that need it.
        /// </summary>
        public BrokerNodeDbDataReportFailureEntity()
        {
            
        }
        /// <summary>
        /// Sets the table and change type and stamps execution, create and update times from the
        /// local clock. Each DateTime.Now is a separate read, so the three times can differ by a
        /// few ticks. id, node, node_db_version, report_flag, report_type and data_version keep
        /// their defaults: null or 0.
        /// </summary>
        public BrokerNodeDbDataReportFailureEntity(string tableName,int changeType)
        {
            table_name = tableName;
            change_type = changeType;
            execution_time = DateTime.Now;
            create_time = DateTime.Now;
            update_time = DateTime.Now;
            is_del = 0;
        }
        /// <summary>
        /// 变更信息ID
        /// </summary>
        [Key]
        [JsonProperty("id")]
        public string id { get; set; }

        /// <summary>
        /// Kept out of JSON; this time travels only as the millisecond value in executionTime.
        /// </summary>
        [JsonIgnore]
        public DateTime execution_time { get; set; }

        /// <summary>
        /// Computed from execution_time on every read. With no setter, Json.NET writes this value
        /// but never reads it back. An incoming executionTime therefore leaves execution_time at
        /// its default.
        /// </summary>
        [JsonProperty("executionTime")]
        public long executionTime
        {
            get
            {

                return ModelUtils.ConvertToUnixMillisecondTimestamp<long>(execution_time);
            }
            
        }

        /// <summary>
        /// 变更表
        /// </summary>
        [JsonProperty("tableName")]
        public string table_name { get; set; }

        /// <summary>
        /// 节点数据库版本ID
        /// </summary>
        [JsonProperty("nodeDbVersion")]
        public string node_db_version { get; set; }

        /// <summary>
        /// 节点ID
        /// </summary>
        [JsonProperty("node")]
        public string node { get; set; }

        [JsonIgnore]
        public DateTime create_time { get; set; }

        /// <summary>
        /// Same read-only pattern as executionTime, derived from create_time.
        /// </summary>
        [JsonProperty("createTime")]
        public long createTime
        {
            get
            {
                return ModelUtils.ConvertToUnixMillisecondTimestamp<long>(create_time);
            }
        }

        /// <summary>
        /// 变更信息记录文件
        /// </summary>
        [JsonProperty("changeDataInfo")]
        public string change_data_info { get; set; }
        /// <summary>
        /// 0 means not deleted, the value the two-argument constructor sets.
        /// </summary>
        [JsonProperty("isDel")]

        public int is_del { get; set; }

       /// <summary>
       /// 备注
       /// </summary>
        [JsonProperty("remark")]
        public string remark { get; set; }

        /// <summary>
        /// Hidden from JSON; updateTime below sends it as milliseconds and is not filled on
        /// deserialization.
        /// </summary>
        [JsonIgnore]
        public DateTime update_time { get; set; }
        /// <summary>
        /// 更新时间
        /// </summary>
        [JsonProperty("updateTime")]
        public long updateTime
        {
            get
            {
                return ModelUtils.ConvertToUnixMillisecondTimestamp<long>(update_time);
            }
        }
        /// <summary>
        /// 上报标志。1：已上报服务器成功，2：未上报/上报失败
        /// </summary>
        [JsonProperty("reportFlag")]
        public int report_flag { get; set; }

        /// <summary>
        /// 节点本地数据库最大版本
        /// </summary>
        [JsonProperty("dataVersion")]
        public long data_version { get; set; }

        [JsonProperty("changeType")]
        public int change_type { get; set; }

        /// <summary>
        /// 上报类型:1.进度上报2.增加版本上报3.数据库升级上报4.增量变更上报
        /// </summary>
        [JsonProperty("reportType")]
        public int report_type { get; set; }

        /// <summary>
        /// 错误信息
        /// </summary>
        [JsonProperty("errorMsg")]
        public string error_msg { get; set; }

     }

        /// <summary>
    /// 根据节点ID获取节点信息输入
    /// </summary>
    public class NodeBaseInfoInput
    {
        public string nodeId { get; set; }
    }

    /// <summary>
    /// 根据节点ID获取节点信息结果
    /// </summary>
    public class NodeBaseInfoOutput
    {
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime createTime { get; set; }

        /// <summary>
        /// 设备唯一标识。主板mac地址或者mac地址列表
        /// </summary>
        public string deviceUniqueId { get; set; }

        /// <summary>
        /// 自增key
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// 是否中心节点。1：是 2：否
        /// </summary>
        public int isCenter { get; set; }

        /// <summary>
        /// 是否删除。1：已删除 0：未删除
        /// </summary>
        public int isDel { get; set; }

        /// <summary>
        /// 节点CC帐号
        /// </summary>
        public string nodeCcAccount { get; set; }

        /// <summary>
        /// 节点CC帐号密码
        /// </summary>
        public string nodeCcPwd { get; set; }
        /// <summary>
        /// 节点数据库列表
        /// </summary>
        public List<NodeDbDTO> nodeDbDTOS { get; set; }

        /// <summary>
        /// 节点名称
        /// </summary>
        public string nodeName { get; set; }

        /// <summary>
        /// 节点编号
        /// </summary>
        public string nodeNo { get; set; }

        /// <summary>
        /// 处理状态。1：审核中 2：审核通过
        /// </summary>
        public int releaseFlag { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }

        /// <summary>
        /// 节点数据变更消息消费失败策略
        /// </summary>
        public NodeDbConsumeMsgFailureStrategyDTO strategyDTO { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime updateTime { get; set; }
    }

    /// <summary>
    /// No list here has an initializer. A list the JSON omits stays null, so check it before
    /// iterating.
    /// </summary>
    public class NodeDbDTO
    {
        public List<NodeDbChangeTableConfigDTO> changeTableConfigDTOS { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime createTime { get; set; }

        /// <summary>
        /// 存放数据库的机构
        /// </summary>
        public string dataOwnerOrg { get; set; }

        /// <summary>
        /// id
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// 对接节点
        /// </summary>
        public List<NodeDbInfo> infos { get; set; }

        /// <summary>
        /// 删除标记。1：已删除 0：未删除
        /// </summary>
        public int isDel { get; set; }

        /// <summary>
        /// 中医服数据库名称
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 处理状态。1：审核中 2：审核通过
        /// </summary>
        public int releaseFlag { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime updateTime { get; set; }
    }

    /// <summary>
    /// matchingType is a string, so "0" means table name and "1" means regular expression; compare
    /// text, not ints.
    /// </summary>
    public class NodeDbChangeTableConfigDTO
    {
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime createTime { get; set; }

        /// <summary>
        /// 自增key
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// 是否删除。1：已删除 0：未删除
        /// </summary>
        public int isDel { get; set; }

        /// <summary>
        /// 匹配字符串。表名、库正则表达式
        /// </summary>
        public string matchingStr { get; set; }

        /// <summary>
        /// 匹配类型。0：表名 1：正则表达式
        /// </summary>
        public string matchingType { get; set; }

        /// <summary>
        /// 节点数据库ID外键。
        /// </summary>
        public string nodeDb { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }
        public string type { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime updateTime { get; set; }
    }

    public class NodeDbInfo
    {
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime createTime { get; set; }

        /// <summary>
        /// 教育局数据库名称
        /// </summary>
        public string dbName { get; set; }

        /// <summary>
        /// 自增key
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// 是否删除。1：已删除。0：未删除
        /// </summary>
        public int isDel { get; set; }

        /// <summary>
        /// 是否需要同步业务库
        /// </summary>
        public int isSyncDb { get; set; }

        /// <summary>
        /// 节点ID
        /// </summary>
        public string node { get; set; }

        /// <summary>
        /// 节点数据库ID外键
        /// </summary>
        public string nodeDb { get; set; }

        public string remark { get; set; }
        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime updateTime { get; set; }
    }

    /// <summary>
    /// retryNum reads as 0 when the JSON omits it.
    /// </summary>
    public class NodeDbConsumeMsgFailureStrategyDTO
    {
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime createTime { get; set; }

        /// <summary>
        /// 自增ID
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// 是否删除。1：已删除。0：未删除
        /// </summary>
        public int isDel { get; set; }

        /// <summary>
        /// 节点ID
        /// </summary>
        public string node { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }

        /// <summary>
        /// 消费消息重试次数
        /// </summary>
        public int retryNum { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime updateTime { get; set; }
    }

    /// <summary>
    /// 节点上报数据库备份到oss服务器信息模型
    /// </summary>
    public class NodeDBBackUpModel
    {
        public NodeDBBackUpModel()
        {

        }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime create_time { get; set; }

        /// <summary>
        /// OSS的文件地址
        /// </summary>
        public string oss_file_path { get; set; }
        /// <summary>
        /// 压缩文件地址
        /// </summary>
        public string zip_file_path { get; set; }
        /// <summary>
        /// 1.进度上报2.增加版本上报3.数据库升级上报4.增量上报
        /// </summary>
        public int report_type { get; set; }
        public string id { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime update_time { get; set; }
    }
    /// <summary>
    /// 输入
    /// </summary>
    public class ReportNodeDBBackUpInput
    {
        /// <summary>
        /// 节点ID
        /// </summary>
        public string nodeId { get; set; }

        /// <summary>
        /// 文件URL
        /// </summary>
        public string fileUrl { get; set; }

        /// <summary>
        /// 节点数据库版本
        /// </summary>
        public string nodeDbVersionId { get; set; }

        /// <summary>
        /// 备份时间
        /// </summary>
        public long backupTime { get; set; }
    }

    /// <summary>
    /// 前置机根据上次点位下载数据变更信息请求
    /// </summary>
    public class NodeDbDataChangeDownloadInput
    {
        /// <summary>
        ///  数据变更类型。1：日常增量变更 2：数据库版本升级 3：全量同步
        /// </summary>
        public int changeType { get; set; }

        /// <summary>
        /// 上一次下载点位（date + startNum）
        /// </summary>
        public long lastDataVersion { get; set; }

        /// <summary>
        /// 节点数据库版本ID
        /// </summary>
        public List<string> nodeDbVersionIds { get; set; }

        /// <summary>
        /// 节点Id
        /// </summary>
        public string nodeId { get; set; }

        /// <summary>
        /// 下载数量
        /// </summary>
        public int requestNum { get; set; } = 1000;
    }

    /// <summary>
    /// 下载数据变更结果数据
    /// </summary>
    public class NodeDbDataChangeDownloadOutput
    {
        /// <summary>
        /// 数据变更信息集合
        /// </summary>
        public List<NodeDbDataChangeDownloadDetails> downloads { get; set; }
    }

    /// <summary>
    /// 增量包请求获取结果
    /// </summary>
    public class NodeDbDataChangeDownloadDetails
    {
        /// <summary>
        /// 节点数据库表-版本-增量包地址
        /// </summary>
        public string changeDataInfoUrl { get; set; }

        /// <summary>
        /// 数据变更类型。1：日常增量变更 2：数据库版进度上报 3：数据库版本更新
        /// </summary>
        public int? changeType { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime? createTime { get; set; }

        /// <summary>
        /// 数据变更最大版本，用于区分数据变更先后顺序，格式为：变更日期如20220708+当前版本数据起始下载序号3位数（不足3位时前位补为0）
        /// </summary>
        public long dataVersion { get; set; }

        /// <summary>
        /// 数据包处理标志。1：成功 2：异常 3：未处理
        /// </summary>
        public int? handleFlag { get; set; }

        /// <summary>
        /// 自增Key
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// 是否删除。1：已删除 0：未删除
        /// </summary>
        public int? isDel { get; set; }

        /// <summary>
        /// 节点数据库版本ID
        /// </summary>
        public string nodeDbVersion { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }

        /// <summary>
        /// 表名
        /// </summary>
        public string tableName { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary>
        public object updateTime { get; set; }

        /// <summary>
        /// 错误信息
        /// </summary>
        public string errorMsg { get; set; }
    }

    /// <summary>
    /// 根据节点和数据版本下载数据变更信息请求
    /// </summary>
    public class NodeDbDataChangeDownloadParam
    {
        /// <summary>
        /// 数据变更类型
        /// </summary>
        public int changeType { get; set; } = 1;

        /// <summary>
        /// Starts nodeDbVersionIds as an empty list, so callers can add ids without a null check.
        /// lastDataVersion follows the dataVersion layout: the change date, then a three-digit
        /// sequence. For example, 20220708 with sequence 5 gives 20220708005. Plain numeric
        /// comparison therefore orders by date, then by sequence, while the sequence stays below
        /// 1000. Unlike NodeDbDataChangeDownloadInput, requestNum has no initializer here and
        /// starts at 0.
        /// </summary>
        public NodeDbDataChangeDownloadParam()
        {
            nodeDbVersionIds = new List<string>();
        }
        /// <summary>
        /// 上一次下载最后版本号
        /// </summary>
        public long lastDataVersion { get; set; }

        /// <summary>
        /// 节点数据库ID列表
        /// </summary>
        public List<string> nodeDbVersionIds { get; set; }

        /// <summary>
        /// 节点ID
        /// </summary>
        public string nodeId { get; set; }

        /// <summary>
        /// 请求数量
        /// </summary>
        public int requestNum { get; set; }
    }

    /// <summary>
    /// 版本升级异常上报
    /// </summary>
    public class NodeDbStructureErrorInput
    {
        /// <summary>
        /// 核查时间
        /// </summary>
        public DateTime checkTime { get; set; }

        /// <summary>
        /// 列字符集名称
        /// </summary>
        public string columnCharacterName { get; set; }

        /// <summary>
        /// 列校对名称
        /// </summary>
        public string columnCollationName { get; set; }

        /// <summary>
        /// 列中文名
        /// </summary>
        public string columnComment { get; set; }
        /// <summary>
        /// 列类型。1：主键 2：外键 3：非键
        /// </summary>
        public string columnKey { get; set; }

        /// <summary>
        /// 列名
        /// </summary>
        public string columnName { get; set; }

        /// <summary>
        /// 	列数据类型
        /// </summary>
        public string columnType { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime createTime { get; set; }

        /// <summary>
        /// 错误信息记录
        /// </summary>
        public string errorMsg { get; set; }
        /// <summary>
        /// 自增Key
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// 是否删除。1：已删除。0：未删除
        /// </summary>
        public int isDel { get; set; }

        /// <summary>
        /// 节点ID
        /// </summary>
        public string node { get; set; }

        /// <summary>
        /// 节点数据库版本ID
        /// </summary>
        public string nodeDbVersion { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }
        public int reportFlag { get; set; }
        /// <summary>
        /// 表注释
        /// </summary>
        public string tableComment { get; set; }

        /// <summary>
        /// 表名
        /// </summary>
        public string tableName { get; set; }

        public DateTime updateTime { get; set; }
    }

    /// <summary>
    /// 节点数据库升级更新信息列
    /// </summary>
    public class NodeDbUpdateInfoColumn
    {
        /// <summary>
        /// columnLength, columnPrecision and columnNo are ints, so an absent JSON value reads as 0.
        /// operateType in this class is a string, unlike the int operateType of the sibling
        /// update-info classes, so compare it with "1", "2" or "3".
        /// </summary>
        public string columnDefaultValue { get; set; }

        public int columnLength { get; set; }

        public string columnName { get; set; }
        /// <summary>
        ///  列顺序
        /// </summary>
        public int columnNo { get; set; }

        public int columnPrecision { get; set; }

        /// <summary>
        /// 列备注说明
        /// </summary>
        public string columnRemark { get; set; }

        public string columnType { get; set; }

        public DateTime createTime { get; set; }

        /// <summary>
        /// 数据库名称
        /// </summary>
        public string databaseName { get; set; }

        public string id { get; set; }

        /// <summary>
        /// 是否删除。1：已删除  0：未删除
        /// </summary>
        public int isDel { get; set; }    

        /// <summary>
        /// 是否必填
        /// </summary>
        public int isMandatory { get; set; }

        /// <summary>
        /// 是否主键
        /// </summary>
        public int isPrimary { get; set; }

        /// <summary>
        /// 位置字段名称
        /// </summary>
        public string locationColumnName { get; set; }

        /// <summary>
        /// 位置类型。1：离开
        /// </summary>
        public int locationType { get; set; }

        /// <summary>
        /// 数据库更新记录表ID
        /// </summary>
        public string nodeDbUpdateInfo { get; set; }

        /// <summary>
        /// 所属节点数据库更新记录表
        /// </summary>
        public string nodeDbUpdateInfoTable { get; set; }

        /// <summary>
        /// 变更表中列原名称
        /// </summary>
        public string oldColumnName { get; set; }

        /// <summary>
        /// 操作类型。1：新增 2：删除 3：修改
        /// </summary>
        public string operateType { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }

        /// <summary>
        /// 表名称
        /// </summary>
        public string tableName { get; set; }

        public DateTime updateTime { get; set; }
    }

    /// <summary>
    /// 节点数据库升级更新信息库
    /// </summary>
    public class NodeDbUpdateInfoDatabase
    {
        public DateTime createTime { get; set; }

        /// <summary>
        /// 数据库名称
        /// </summary>
        public string databaseName { get; set; }

        /// <summary>
        /// 库默认字符集
        /// </summary>
        public string defaultCharset { get; set; }

        /// <summary>
        /// 库默认校对规则
        /// </summary>
        public string defaultCollate { get; set; }

        public string id { get; set; }

        /// <summary>
        /// 是否删除。1：已删除  0：未删除
        /// </summary>
        public int isDel { get; set; }

        /// <summary>
        /// 数据库更新记录表ID
        /// </summary>
        public string nodeDbUpdateInfo { get; set; }

        /// <summary>
        /// 操作类型。1：新增 2：删除 3：修改
        /// </summary>
        public int operateType { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }

        public DateTime updateTime { get; set; }
    }

    /// <summary>
    /// 节点数据库升级更新信息外键
    /// </summary>
    public class NodeDbUpdateInfoForeignKey
    {
        public DateTime createTime { get; set; }

        /// <summary>
        /// 数据库名称
        /// </summary>
        public string databaseName { get; set; }

        /// <summary>
        /// 删除时联动操作类型。1：RESTRICT(无操作)2：CASCADE（联动）3：SET NULL（设置空)。（MySQL中NO ACTION没有意义)
        /// </summary>
        public int deleteActionType { get; set; }

        /// <summary>
        /// 外键字段名称。多个以英文逗号(,)分隔如：门店ID,门店名称
        /// </summary>
        public string foreignKeyColumns { get; set; }

        /// <summary>
        /// 外键存储过程名称
        /// </summary>
        public string foreignKeyName { get; set; }

        public string id { get; set; }

        /// <summary>
        /// 是否删除 。1：已删除  0：未删除
        /// </summary>
        public int isDel { get; set; }

        /// <summary>
        /// 节点数据库更新记录表ID
        /// </summary>
        public string nodeDbUpdateInfo { get; set; }

        /// <summary>
        /// 操作类型。1：新增  2：删除  3：修改
        /// </summary>
        public int operateType { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }

        /// <summary>
        /// 表名
        /// </summary>
        public string tableName { get; set; }
        /// <summary>
        /// 外键对应关联库。如果引用目标表在变更表同一库时为空
        /// </summary>
        public string targetDatabaseName { get; set; }

        /// <summary>
        /// 外键对应关联列名。如果与外键字段名相同时为空
        /// </summary>
        public string targetForeignKeyColumns { get; set; }

        /// <summary>
        /// 引用目标表名
        /// </summary>
        public string targetTableName { get; set; }

        /// <summary>
        /// 更新时联动操作类型。1：RESTRICT(无操作)2：CASCADE（联动）3：SET NULL（设置空)。（MySQL中NO ACTION没有意义)
        /// </summary>
        public int updateActionType { get; set; }
        public DateTime updateTime { get; set; }
    }

    /// <summary>
    /// 节点数据库升级更新信息索引
    /// </summary>
    public class NodeDbUpdateInfoIndex
    {
        public DateTime createTime { get; set; }

        /// <summary>
        /// 数据库名称
        /// </summary>
        public string databaseName { get; set; }

        public string id { get; set; }

        /// <summary>
        /// 索引列名称。多个以英文逗号(,)分隔如：门店ID,门店名称。
        /// </summary>
        public string indexColumns { get; set; }

        /// <summary>
        /// 索引长度
        /// </summary>
        public int indexLength { get; set; }

        /// <summary>
        /// 索引名称
        /// </summary>
        public string indexName { get; set; }

        /// <summary>
        /// 索引备注
        /// </summary>
        public string indexRemark { get; set; }

        /// <summary>
        /// 索引类型。1：普通索引 2：唯一索引 4：全文索引
        /// </summary>
        public int indexType { get; set; }

        /// <summary>
        /// 是否删除。1：已删除  0：未删除
        /// </summary>
        public int isDel { get; set; }

        /// <summary>
        /// 节点数据库更新记录表ID
        /// </summary>
        public string nodeDbUpdateInfo { get; set; }

        /// <summary>
        /// 操作类型。1：新增 2：删除 3：修改
        /// </summary>
        public int operateType { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }

        /// <summary>
        /// 表名称
        /// </summary>
        public string tableName { get; set; }

        public DateTime updateTime { get; set; }
    }

    /// <summary>
    /// 节点数据库升级更新信息表
    /// </summary>
    public class NodeDbUpdateInfoTableDTO
    {
        /// <summary>
        /// 列集合
        /// </summary>
        public List<NodeDbUpdateInfoColumn> columns { get; set; }

        /// <summary>
        /// createTime and updateTime are non-nullable DateTime. An absent value leaves
        /// DateTime.MinValue, and a JSON null fails deserialization. NodeDbUpdateInfoDTO uses
        /// DateTime? for the same fields.
        /// </summary>
        public DateTime createTime { get; set; }

        /// <summary>
        /// 数据库名称
        /// </summary>
        public string databaseName { get; set; }

        public string id { get; set; }

        /// <summary>
        /// 是否删除 。1：已删除  0：未删除
        /// </summary>
        public int isDel { get; set; }

        /// <summary>
        /// 节点数据库更新记录表ID
        /// </summary>
        public string nodeDbUpdateInfo { get; set; }

        /// <summary>
        /// 变更前表名
        /// </summary>
        public string oldTableName { get; set; }

        /// <summary>
        /// 操作类型。1：新增 2：删除 3：修改
        /// </summary>
        public int operateType { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }

        /// <summary>
        /// 变更后表名
        /// </summary>
        public string tableName { get; set; }

        /// <summary>
        /// 变更后表备注
        /// </summary>
        public string tableRemark { get; set; }

        public DateTime updateTime { get; set; }
    }

    /// <summary>
    /// 查询所有节点数据库最新版本 input
    /// </summary>
    public class NodeDbVersionParamInput
    {
        public List<NodeDbVersionParamItem> items { get; set; }
    }

    /// <summary>
    /// 查询所有节点数据库最新版本items
    /// </summary>
    public class NodeDbVersionParamItem
    {
        public string nodeDbId { get; set; }

        /// <summary>
        /// 用于下载数据库版本信息结构的版本排序(当前或基础版本修改后也需要修改)
        /// </summary>
        public long versionSort { get; set; }
    }

    /// <summary>
    /// 用于下载数据库版本信息结构的版本
    /// </summary>
    public class NodeDbVersionByIDParamItem
    {
        public string nodeDbId { get; set; }

        /// <summary>
        /// Same meaning as NodeDbVersionParamItem.versionSort. Being a long, it accepts
        /// NodeDbVersionDTO.versionSort, an int, without a cast.
        /// </summary>
        public long versionSort { get; set; }

        /// <summary>
        /// 节点数据库版本IDs
        /// </summary>
        public List<string> versionIds { get; set; }
    }

    /// <summary>
    /// 节点数据库版本DTO
    /// </summary>
    public class NodeDbVersionDTO
    {
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime createTime { get; set; }

        /// <summary>
        /// 数据生成完成标志。1:已生存完成 0：未生成完成
        /// </summary>
        public int dataGenerateFlag { get; set; }
        public int isBaseVersion { get; set; }

        /// <summary>
        /// 自增key
        /// </summary>
        public string id { get; set; }

        public int isCurrentVersion { get; set; }

        /// <summary>
        /// 是否删除。1：已删除 0：未删除
        /// </summary>
        public int isDel { get; set; }
        /// <summary>
        /// 是否需要重启应用更新。是：需要。否：不需要
        /// </summary>
        public int isNeedApplicationUpdate { get; set; }

        /// <summary>
        /// 节点数据库注册ID
        /// </summary>
        public string nodeDb { get; set; }

        /// <summary>
        /// 处理状态。1：审核中 2：审核通过
        /// </summary>
        public int releaseFlag { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime updateTime { get; set; }

        /// <summary>
        /// YYYYMMDD001
        /// </summary>
        public string versionNo { get; set; }
        /// <summary>
        /// 排序用
        /// </summary>
        public int versionSort { get; set; }


        /// <summary>
        /// 版本基础数据包集合
        /// </summary>
        public List<NodeDbVersionBaseVersionData> baseVersionDataList { get; set; }

        /// <summary>
        /// 表结构集合
        /// </summary>
        public List<NodeDbStructureDTO> structureDTOS { get; set; }
        /// <summary>
        /// 数据库增量包升级描述信息集合
        /// </summary>
        public List<NodeDbUpdateInfoDTO> updateInfoDTOS { get; set; }
    }

    /// <summary>
    /// 节点数据库基础版本数据包DTO
    /// </summary>
    public class NodeDbVersionBaseVersionData
    {
        /// <summary>
        /// createTime and updateTime are strings in this DTO. They are carried exactly as received,
        /// with no date parsing, unlike the DateTime fields elsewhere.
        /// </summary>
        public string createTime { get; set; }

        public string dataFileUrl { get; set; }

        /// <summary>
        /// 数据版本
        /// </summary>
        public long dataVersion { get; set; }
        /// <summary>
        /// 数据库名称
        /// </summary>
        public string dbName { get; set; }
        /// <summary>
        /// 排序号
        /// </summary>
        public int fileOrderNo { get; set; }
        public string id { get; set; }

        /// <summary>
        /// 是否删除。1：已删除 0：未删除
        /// </summary>
        public int isDel { get; set; }
        /// <summary>
        /// 节点数据库版本ID
        /// </summary>
        public string nodeDbVersion { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }

        public string tableName { get; set; }

        public string updateTime { get; set; }
    }

    /// <summary>
    /// Same column fields as NodeDbStructureErrorInput. columnKey is a string, so compare it with
    /// "1", "2" or "3", not with numbers.
    /// </summary>
    public class NodeDbStructureDTO
    {
        /// <summary>
        /// 列字符集名称。
        /// </summary>
        public string columnCharacterName { get; set; }

        /// <summary>
        /// 列校对名称
        /// </summary>
        public string columnCollationName { get; set; }

        /// <summary>
        /// 列中文名
        /// </summary>
        public string columnComment { get; set; }

        /// <summary>
        /// 列类型。1：主键 2：外键 3：非键
        /// </summary>
        public string columnKey { get; set; }

        /// <summary>
        /// 列名
        /// </summary>
        public string columnName { get; set; }

        /// <summary>
        /// 列数据类型
        /// </summary>
        public string columnType { get; set; }

        public DateTime createTime { get; set; }
        public string id { get; set; }

        /// <summary>
        /// 是否删除。1：已删除。0：未删除
        /// </summary>
        public int isDel { get; set; }

        /// <summary>
        /// 节点数据库版本
        /// </summary>
        public string nodeDbVersion { get; set; }
       /// <summary>
       /// 备注
       /// </summary>
        public string remark { get; set; }

        /// <summary>
        /// 表注释
        /// </summary>
        public string tableComment { get; set; }

        public string tableName { get; set; }

        public DateTime updateTime { get; set; }
    }

    /// <summary>
    /// One upgrade step. executionFlag decides whether the model change lists below or the SQL
    /// inside the executionObject JSON string applies. Steps run in executionOrder. The dates are
    /// nullable, so null JSON values are accepted.
    /// </summary>
    public class NodeDbUpdateInfoDTO
    {
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime? createTime { get; set; }

        /// <summary>
        /// 执行类型。1：模型变更  2：sql 脚本
        /// </summary>
        public int executionFlag { get; set; }

        /// <summary>
        /// 执行对象。Json格式：{"id":"1","sql":"insert into update_test (id) values (0)","title":"插入数据"}
        /// </summary>
        public string executionObject { get; set; }

        /// <summary>
        /// 执行顺序
        /// </summary>
        public int executionOrder { get; set; }

        public string id { get; set; }

        /// <summary>
        /// 是否删除。1：已删除  0：未删除
        /// </summary>
        public int isDel { get; set; }

        /// <summary>
        /// 节点数据库版本ID
        /// </summary>
        public string nodeDbVersion { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime? updateTime { get; set; }

        /// <summary>
        /// 版本号
        /// </summary>
        public string versionNo { get; set; }
        /// <summary>
        /// 列集合
        /// </summary>
        public List<NodeDbUpdateInfoColumn> columns { get; set; }

        /// <summary>
        /// 库集合
        /// </summary>
        public List<NodeDbUpdateInfoDatabase> databases { get; set; }

        /// <summary>
        /// 外键集合
        /// </summary>
        public List<NodeDbUpdateInfoForeignKey> foreignKeys { get; set; }

        /// <summary>
        /// 索引集合
        /// </summary>
        public List<NodeDbUpdateInfoIndex> indexes { get; set; }

        /// <summary>
        /// 表集合
        /// </summary>
        public List<NodeDbUpdateInfoTableDTO> tables { get; set; }
    }

    /// <summary>
    /// Has no members, so deserializing into it drops every field of the response.
    /// </summary>
    public class NodeDbVersionParamOutput
    {
    }

    public class NodeDbVersionStructureInput
    {
        public string nodeDbVersionId { get; set; }
    }

    public class NodeDbVersionStructureOutput
    {
        public string columnCharacterName { get; set; }

        public string columnCollationName { get; set; }

        public string columnComment { get; set; }
        public string columnKey { get; set; }
        public string columnName { get; set; }
        public string columnType { get; set; }
      
        public string tableName { get; set; }
    }
    /// <summary>
    /// Same fields as NodeDbVersionStructureOutput, but a separate type, so one cannot be assigned
    /// to the other.
    /// </summary>
    public class NodeDbVersionStructure
    {
        public string columnCharacterName { get; set; }

        public string columnCollationName { get; set; }

        public string columnComment { get; set; }
        public string columnKey { get; set; }
        public string columnName { get; set; }
        public string columnType { get; set; }

        public string tableName { get; set; }
    }
    public class GetNodeIdInput
    {
        public string deviceUniqueId { get; set; }

        public string dataOwnerOrg { get; set; }
    }

    public class NodeIdOutputModel
    {
        public string id { get; set; }
    }

    public class OffLineDateInput
    {
        public string nodeId { get; set; }
    }

    /// <summary>
    /// offLineTime is a string; no date parsing happens on it here.
    /// </summary>
    public class OffLineDateOutput
    {
        public string offLineTime { get; set; }
    }

    /// <summary>
    /// 上报数据变更信息
    /// </summary>
    public class ReportDataChangeInfoParamInput
    {
        /// <summary>
        /// 节点ID
        /// </summary>
        public string nodeId { get; set; }

        /// <summary>
        /// 变更信息
        /// </summary>
        public List<NodeDbDataChangeInfo> changeInfos { get; set; }
    }

    /// <summary>
    /// One data change package record. The snake_case members map to camelCase JSON. The three
    /// DateTime fields are sent only as millisecond timestamps and are never filled from JSON.
    /// zip_file_path has no attribute, so it keeps its own name on the wire.
    /// </summary>
    public class NodeDbDataChangeInfo
    {
        /// <summary>
        /// OSS增量包文件ID
        /// </summary>
        [JsonProperty("changeDataInfoUrl")]
        public string change_data_info { get; set; }

        [JsonIgnore]
        public DateTime create_time { get; set; }
        [JsonProperty("createTime")]
        public long createTime
        {
            get
            {
                return ModelUtils.ConvertToUnixMillisecondTimestamp<long>(create_time);
            }
        }

        /// <summary>
        /// 数据库最大版本（遵循格式：20220716003，“20220716”（变更日期）“003”（下载序号））
        /// </summary>
        [JsonProperty("dataVersion")]
        public long data_version { get; set; }

        [JsonIgnore]
        public DateTime execution_time { get; set; }
        [JsonProperty("executionTime")]
        public long executionTime
        {
            get
            {
                return ModelUtils.ConvertToUnixMillisecondTimestamp<long>(execution_time);
            }
        }

        [JsonProperty("id")]
        public string id { get; set; }

        /// <summary>
        /// 是否删除。1：已删除 0：未删除
        /// </summary>
        [JsonProperty("isDel")]
        public int isDel { get; set; }

        /// <summary>
        /// 节点ID
        /// </summary>
        [JsonProperty("node")]
        public string node { get; set; }

        /// <summary>
        /// 节点本地数据库版本
        /// </summary>
        [JsonProperty("nodeDbVersion")]
        public string node_db_version { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty("remark")]
        public string remark { get; set; }
        [JsonProperty("reportFlag")]
        public int report_flag { get; set; }

        /// <summary>
        /// A public field, not a property. Json.NET still writes and reads it as errorMsg because
        /// of the attribute.
        /// </summary>
        [JsonProperty("errorMsg")]
        public string error_msg;

        /// <summary>
        /// Defaults to 1, the daily incremental change in the changeType lists above. A new record
        /// that never sets it is reported as incremental.
        /// </summary>
        [JsonProperty("changeType")]
        public int change_type { get; set; } = 1;
        /// <summary>
        /// 表名
        /// </summary>
        [JsonProperty("tableName")]
        public string table_name { get; set; }
        [JsonIgnore]
        public DateTime update_time { get; set; }
        [JsonProperty("updateTime")]
        public long updateTime
        {
            get
            {
                return ModelUtils.ConvertToUnixMillisecondTimestamp<long>(update_time);
            }
        }

        /// <summary>
        /// Retry counter kept only locally; it never goes into the JSON.
        /// </summary>
        [JsonIgnore]
        public int retry_times { get; set; }

        /// <summary>
        /// 变更信息记录文件
        /// </summary>
        public string zip_file_path { get; set; }

        /// <summary>
        /// 变更增量包transaction_id
        /// </summary>
        [JsonIgnore]
        public string transaction_id { get; set; }
    }

    /// <summary>
    /// Every date and dataVersion here is nullable, so a missing or null JSON value comes back as
    /// null rather than a default. The package field is named changeDataInfo here, not
    /// changeDataInfoUrl as on NodeDbDataChangeInfo.
    /// </summary>
    public class ReportDataChangeInfoParamOutput
    {
        public string changeDataInfo { get; set; }
        public int changeType { get; set; }
        public DateTime? createTime { get; set; }
        public long? dataVersion { get; set; }
        public DateTime? executionTime { get; set; }
        public string id { get; set; }
        /// <summary>
        /// 是否删除。1：已删除 0：未删除
        /// </summary>
        public int isDel { get; set; }
        public string node { get; set; }
        public string nodeDbVersion { get; set; }
        public string remark { get; set; }
        public int reportFlag { get; set; }
        public string tableName { get; set; }
        public DateTime? updateTime { get; set; }
    }
}
