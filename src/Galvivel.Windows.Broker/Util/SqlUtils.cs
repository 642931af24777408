using System.Collections.Generic;
using System.Linq;

namespace Galvivel.Windows.Broker.Util
{
    /// <summary>
    /// 参数化sql生成（参数名与列名相同）
    /// </summary>
    public static class SqlUtils
    {
        /// <summary>
        /// insert into 表(列...) values(@列...)
        /// </summary>
        public static string CreateInsertSql2(string tableName, List<string> columns)
        {
            // With columns id, name this gives "insert into t (id,name) values (@id,@name)"; each
            // column name is also its parameter name.
            return $"insert into {tableName} ({string.Join(",", columns)}) values ({string.Join(",", columns.Select(c => "@" + c))})";
        }

        /// <summary>
        /// update 表 set 列=@列 where 主键=@主键
        /// </summary>
        public static string CreateUpdateSql2(string tableName, List<string> columns, List<string> keys)
        {
            // Key columns are left out of the set list: columns id, name with key id give "update
            // t set name=@name where id=@id".
            return $"update {tableName} set {string.Join(",", columns.Except(keys).Select(c => c + "=@" + c))} where {string.Join(" and ", keys.Select(k => k + "=@" + k))}";
        }
    }
}
