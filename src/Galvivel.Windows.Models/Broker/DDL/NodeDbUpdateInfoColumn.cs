/*
 * Describes one column change in a node database schema update: the database and table, the
 * column's place relative to another column, and its type, length, precision, default and flags,
 * plus the operation. Most numeric fields are nullable and stay null when absent. isDel and the
 * two timestamps are not nullable.
 */
using System;

namespace Galvivel.Windows.Models.Broker.DDL
{
    public class NodeDbUpdateInfoColumn
    {
        public string columnDefaultValue { get; set; }

        public Nullable<int> columnLength { get; set; }

        public string columnName { get; set; }

        public Nullable<int> columnNo { get; set; }

        public Nullable<int> columnPrecision { get; set; }

        public string columnRemark { get; set; }

        public string columnType { get; set; }

        public System.DateTime createTime { get; set; }

        public string databaseName { get; set; }

        public string id { get; set; }

        public int isDel { get; set; }

        public Nullable<int> isMandatory { get; set; }

        public Nullable<int> isPrimary { get; set; }

        public string locationColumnName { get; set; }

        public Nullable<int> locationType { get; set; }

        public string nodeDbUpdateInfo { get; set; }

        public string nodeDbUpdateInfoTable { get; set; }

        public string oldColumnName { get; set; }

        /// <summary>
        /// operateType is a string here, while the other DDL models hold it as an int.
        /// </summary>
        public string operateType { get; set; }

        public string remark { get; set; }

        public string tableName { get; set; }

        public System.DateTime updateTime { get; set; }
    }
}
