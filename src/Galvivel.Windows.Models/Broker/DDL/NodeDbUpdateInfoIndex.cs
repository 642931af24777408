/*
 * Describes an index change in a node schema update: the table, index name, columns as a single
 * string, length, type and remark. Unlike the database and foreign key models, isDel is nullable
 * here, as are indexLength, indexType and operateType.
 */
using System;

namespace Galvivel.Windows.Models.Broker.DDL
{
    public class NodeDbUpdateInfoIndex
    {

        public DateTime createTime { get; set; }

        public string databaseName { get; set; }

        public string id { get; set; }

        public string indexColumns { get; set; }

        public Nullable<int> indexLength { get; set; }

        public string indexName { get; set; }

        public string indexRemark { get; set; }

        public Nullable<int> indexType { get; set; }

        public Nullable<int> isDel { get; set; }

        public string nodeDbUpdateInfo { get; set; }

        public Nullable<int> operateType { get; set; }

        public string remark { get; set; }

        public string tableName { get; set; }

        public DateTime updateTime { get; set; }
    }
}
