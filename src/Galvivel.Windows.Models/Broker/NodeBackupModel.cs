using System;
using System.Collections.Generic;

namespace Galvivel.Windows.Models.Broker
{
    /// <summary>
    /// Backup record with snake_case property names, unlike the camelCase request models beside it.
    /// </summary>
    public class NodeDBBackUpModel
    {
        public NodeDBBackUpModel()
        {

        }

        public DateTime create_time { get; set; }
        public string oss_file_path { get; set; }
        public string zip_file_path { get; set; }
        public int report_type { get; set; }

        public string id { get; set; }
        public DateTime update_time { get; set; }
    }
    public class ReportNodeDBBackUpInput
    {
        public string nodeId { get; set; }
        /// <summary>
        /// These three are public fields, not properties: Newtonsoft.Json writes them, but a
        /// serializer that reads only properties would leave them out.
        /// </summary>
        public long backupTime;
        public string fileUrl;
        public string nodeDbVersionId;

    }

    /// <summary>
    /// 获取节点数据表数据变动信息输入
    /// </summary>
    public class NodeDbDataChangeDownloadInput
    {
        /// <summary>
        /// 变动类型
        /// </summary>
        public int changeType { get; set; }
        /// <summary>
        /// 上次获取的数据版本
        /// </summary>
        public long lastDataVersion { get; set; }
        /// <summary>
        /// 节点DB版本id列表
        /// </summary>
        public List<string> nodeDbVersionIds { get; set; }
        /// <summary>
        /// 节点ID
        /// </summary>
        public string nodeId { get; set; }
        /// <summary>
        /// 请求数量
        /// </summary>
        public int requestNum { get; set; } = 1000;
    }

    /// <summary>
    /// 获取节点数据表数据变动信息输出
    /// </summary>
    public class NodeDbDataChangeDownloadOutput
    {
        /// <summary>
        /// No initializer, so this stays null unless the deserializer fills it; check it before
        /// iterating.
        /// </summary>
        public List<NodeDbDataChangeDownloadDetails> downloads { get; set; }

    }

    /// <summary>
    /// 获取节点数据表数据变动信息明细
    /// </summary>
    public class NodeDbDataChangeDownloadDetails
    {
        /// <summary>
        /// 变动数据信息文件地址
        /// </summary>
        public string changeDataInfoUrl { get; set; }
        /// <summary>
        /// 变动类型，1：新增，2：修改，3：删除
        /// </summary>
        public int changeType { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime? createTime { get; set; }
        /// <summary>
        /// 数据版本，通过该版本对比版本差异数据
        /// </summary>
        public long dataVersion { get; set; }
        /// <summary>
        /// 是否已经消费，1：已经消费，0：未消费，2：消费失败
        /// </summary>
        public int? handleFlag { get; set; }
        /// <summary>
        /// 主键
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// 是否删除:1表示删除，0表示为删除
        /// </summary>
        public int? isDel { get; set; }
        /// <summary>
        /// 节点DB数据版本id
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
        /// 错误提示信息
        /// </summary>
        public string errorMsg { get; set; }

    }

    /// <summary>
    /// Request variant whose id list is created up front. requestNum has no default, so it starts
    /// at 0, unlike the 1000 in NodeDbDataChangeDownloadInput. changeType starts at 1.
    /// </summary>
    public class NodeDbDataChangeDownloadParam
    {
        public NodeDbDataChangeDownloadParam()
        {
            // Start with an empty list so callers can Add version ids without a null check.
            nodeDbVersionIds = new List<string>();
        }

        /// <summary>
        /// 变动类型 1：新增；2：修改；3：删除
        /// </summary>
        public int changeType { get; set; } = 1;

        /// <summary>
        /// 请求表数据添加版本如果上次请求为0，则不传，如果大于0则传上次请求的最大值
        /// </summary>
        public long lastDataVersion { get; set; }

        /// <summary>
        /// 节点数据库版本id数组
        /// </summary>
        public List<string> nodeDbVersionIds { get; set; }

        /// <summary>
        /// 节点ID
        /// </summary>
        public string nodeId { get; set; }

        /// <summary>
        /// 请求数量最大1000
        /// </summary>
        public int requestNum { get; set; }
    }

	
}
