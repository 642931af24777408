/*
 * Describes a foreign key change in a node schema update. It links columns of one table to columns
 * of a target table, which may sit in another database, and carries delete and update action
 * types. Column lists are single strings, the action and operation types are nullable ints, and
 * isDel defaults to 0.
 */
using System;

namespace Galvivel.Windows.Models.Broker.DDL
{
    public class NodeDbUpdateInfoForeignKey
    {
        public DateTime createTime { get; set; }

        public string databaseName { get; set; }

        public Nullable<int> deleteActionType { get; set; }

        public string foreignKeyColumns { get; set; }

        public string foreignKeyName { get; set; }

        public string id { get; set; }

        public int isDel { get; set; }

        public string nodeDbUpdateInfo { get; set; }

        public Nullable<int> operateType { get; set; }

        public string remark { get; set; }

        public string tableName { get; set; }

        public string targetDatabaseName { get; set; }

        public string targetForeignKeyColumns { get; set; }

        public string targetTableName { get; set; }

        public Nullable<int> updateActionType { get; set; }

        public DateTime updateTime { get; set; }
    }
}
