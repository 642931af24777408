/*
 * Describes a database-level change in a node schema update: the name, default charset and
 * collation, the operation and a deletion flag. operateType and isDel are plain ints, so missing
 * values read as 0.
 */
using System;

namespace Galvivel.Windows.Models.Broker.DDL
{
    public class NodeDbUpdateInfoDatabase
    {
        public DateTime createTime { get; set; }

        public string databaseName { get; set; }

        public string defaultCharset { get; set; }

        public string defaultCollate { get; set; }

        public string id { get; set; }

        public int isDel { get; set; }

        public string nodeDbUpdateInfo { get; set; }

        public int operateType { get; set; }

        public string remark { get; set; }

        public DateTime updateTime { get; set; }
    }
}
