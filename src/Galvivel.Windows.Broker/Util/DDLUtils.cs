/*
 * Turns a list of database upgrade entries into one SQLite script string and does not run it.
 * Entries are processed in executionOrder, and entries flagged by isDel are skipped. An entry
 * either carries a raw script inside its executionObject JSON or holds model changes. Model
 * changes are emitted in a fixed order: table changes, then column changes, then index changes.
 * ColumnDefinition builds the column text used by both create table and add column.
 */
using Galvivel.Windows.Broker.Models;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Galvivel.Windows.Broker.Util
{
    /// <summary>
    /// 把数据中心下发的数据库升级描述转成 SQLite 的 DDL
    /// </summary>
    public static class DDLUtils
    {
        /// <summary>
        /// 按执行顺序生成升级sql：模型变更（表、列、索引；操作类型 1新增 2删除 3修改）或 sql 脚本
        /// </summary>
        public static string CreateSqlFromUpdateInfoModel(List<NodeDbUpdateInfoDTO> updateInfos)
        {
            var sql = new StringBuilder();
            // Only entries with isDel 0 are kept. OrderBy is stable, so entries that share an
            // executionOrder keep their list order.
            foreach (var info in updateInfos.Where(u => u.isDel == 0).OrderBy(u => u.executionOrder))
            {
                // executionFlag 2 means a script entry. Trailing semicolons on its sql are trimmed
                // and exactly one is added back, so "delete from t;;" becomes "delete from t;". If
                // the sql field is absent, the cast yields null and TrimEnd throws.
                if (info.executionFlag == 2)
                {
                    // 执行对象：{"id":"1","sql":"insert into ...","title":"..."}
                    sql.AppendLine(((string)JObject.Parse(info.executionObject)["sql"]).TrimEnd(';') + ";");
                    // A script entry never contributes table, column or index changes, even if
                    // those lists are filled.
                    continue;
                }
                // A null tables, columns or indexes list is treated as empty, here and in the two
                // loops below.
                foreach (var table in (info.tables ?? new List<NodeDbUpdateInfoTableDTO>()).Where(t => t.isDel == 0))
                {
                    if (table.operateType == 1)
                    {
                        // columnNo decides the column order inside create table.
                        var columns = table.columns.Where(c => c.isDel == 0).OrderBy(c => c.columnNo).ToList();
                        var keys = columns.Where(c => c.isPrimary == 1).Select(c => c.columnName).ToList();
                        // All columns with isPrimary 1 form one primary key clause. For example,
                        // id (primary) and name give "create table if not exists t (id …,name
                        // …,primary key (id));". Two primary columns give a composite key.
                        sql.AppendLine($"create table if not exists {table.tableName} ({string.Join(",", columns.Select(ColumnDefinition))}{(keys.Count > 0 ? $",primary key ({string.Join(",", keys)})" : "")});");
                    }
                    else if (table.operateType == 2)
                    {
                        sql.AppendLine($"drop table if exists {table.tableName};");
                    }
                    else if (table.operateType == 3 && !string.IsNullOrEmpty(table.oldTableName) && table.oldTableName != table.tableName)
                    {
                        // operateType 3 only renames, and only when oldTableName is set and
                        // differs; otherwise it emits nothing.
                        sql.AppendLine($"alter table {table.oldTableName} rename to {table.tableName};");
                    }
                }
                foreach (var column in (info.columns ?? new List<NodeDbUpdateInfoColumn>()).Where(c => c.isDel == 0))
                {
                    // Column operateType is compared as a string ("1", "2", "3"), unlike tables
                    // and indexes, which use integers.
                    if (column.operateType == "1")
                    {
                        sql.AppendLine($"alter table {column.tableName} add column {ColumnDefinition(column)};");
                    }
                    else if (column.operateType == "2")
                    {
                        sql.AppendLine($"alter table {column.tableName} drop column {column.columnName};");
                    }
                    else if (column.operateType == "3" && !string.IsNullOrEmpty(column.oldColumnName) && column.oldColumnName != column.columnName)
                    {
                        sql.AppendLine($"alter table {column.tableName} rename column {column.oldColumnName} to {column.columnName};");
                    }
                }
                foreach (var index in (info.indexes ?? new List<NodeDbUpdateInfoIndex>()).Where(i => i.isDel == 0))
                {
                    // Index operateType 1 only creates, 2 only drops, and any other value drops
                    // and then recreates under the same name, which rebuilds a changed index.
                    if (index.operateType != 1)
                    {
                        sql.AppendLine($"drop index if exists {index.indexName};");
                    }
                    if (index.operateType != 2)
                    {
                        // indexType 2 adds "unique". indexColumns is inserted verbatim, for
                        // example "a,b".
                        sql.AppendLine($"create {(index.indexType == 2 ? "unique " : "")}index if not exists {index.indexName} on {index.tableName} ({index.indexColumns});");
                    }
                }
            }
            return sql.ToString();
        }

        /// <summary>
        /// 列定义：类型（带长度、精度）、非空、默认值
        /// </summary>
        private static string ColumnDefinition(NodeDbUpdateInfoColumn column)
        {
            var type = column.columnType;
            // Length and precision are appended only when the type has no parentheses yet. For
            // example, varchar with 50 gives varchar(50), decimal with 10 and 2 gives
            // decimal(10,2), and "varchar(20)" is left unchanged.
            if (column.columnLength > 0 && !type.Contains("("))
            {
                type += column.columnPrecision > 0 ? $"({column.columnLength},{column.columnPrecision})" : $"({column.columnLength})";
            }
            var definition = $"{column.columnName} {type}";
            if (column.isMandatory == 1)
            {
                definition += " not null";
            }
            if (column.columnDefaultValue != null)
            {
                // Values that double.TryParse accepts stay bare (0 gives "default 0"). Other
                // values are quoted, with quotes doubled, so O'Neil gives 'O''Neil'. A null value
                // adds no default, while "" gives "default ''".
                definition += " default " + (double.TryParse(column.columnDefaultValue, out _) ? column.columnDefaultValue : "'" + column.columnDefaultValue.Replace("'", "''") + "'");
            }
            return definition;
        }
    }
}
