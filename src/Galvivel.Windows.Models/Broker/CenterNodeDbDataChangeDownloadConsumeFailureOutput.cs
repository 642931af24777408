/*
 * Plain data holder for a consumption-failure record with its error text, a reportFlag status and
 * timestamps. It has no behavior.
 */
using System;
namespace Galvivel.Windows.Models.Broker
{
    public class CenterNodeDbDataChangeDownloadConsumeFailureOutput
    {
        public DateTime createTime { get; set; }
        public string errorMsg { get; set; }
        public string id { get; set; }
        public int isDel { get; set; }
        public string nodeDbDataChangeDownload { get; set; }
        public string remark { get; set; }
        public int reportFlag { get; set; }
        public DateTime updateTime { get; set; }
    }
}
