/*
 * Holds a data change record for reporting: the table, node, versions, change type and times. The
 * times stay nullable DateTime values, unlike the millisecond timestamps NodeDbDataChangeInfo
 * sends. reportFlag is a plain int, while the other numbers are nullable.
 */
using System;

namespace Galvivel.Windows.Models.Broker
{
    public class ReportDataChangeInfoParamOutput
    {
        public string changeDataInfo { get; set; }

        public Nullable<int> changeType { get; set; }

        public Nullable<DateTime> createTime { get; set; }

        public Nullable<long> dataVersion { get; set; }

        public Nullable<DateTime> executionTime { get; set; }

        public string id { get; set; }

        public Nullable<int> isDel { get; set; }

        public string node { get; set; }

        public string nodeDbVersion { get; set; }

        public string remark { get; set; }

        public Int32 reportFlag { get; set; }

        public string tableName { get; set; }

        public Nullable<DateTime> updateTime { get; set; }
    }

}
