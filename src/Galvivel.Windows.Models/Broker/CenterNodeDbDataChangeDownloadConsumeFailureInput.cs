/*
 * Plain data holder describing a failed consumption of one downloaded table-change record, with
 * its error text, table and versions. It has no behavior, only settable properties.
 */
using System;
namespace Galvivel.Windows.Models.Broker
{
    /// <summary>
    /// 上报中心库数据消费变动异常的输入
    /// </summary>
    public class CenterNodeDbDataChangeDownloadConsumeFailureInput
    {
        public string changeDataInfo { get; set; }
        public int changeType { get; set; }
        public string createTime { get; set; }
        public long dataVersion { get; set; }
        public string errorMsg { get; set; }
        /// <summary>
        /// executionTime and updateTime are DateTime while createTime is a string, so the three
        /// timestamps serialize in different forms.
        /// </summary>
        public DateTime executionTime { get; set; }
        public string id { get; set; }
        public int isDel { get; set; }
        public string node { get; set; }
        public string nodeDbVersion { get; set; }
        public string remark { get; set; }
        public string tableName { get; set; }
        public DateTime updateTime { get; set; }
    }
}
