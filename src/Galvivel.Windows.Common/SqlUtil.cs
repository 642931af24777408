/*
 * Builds SQL text from .NET values and types: a quoted list for an IN clause, and a select
 * statement whose columns come from an entity's reflected properties.
 */
using System.Collections.Generic;
using System.Linq;

namespace Galvivel.Windows.Common
{
    /// <summary>
    /// SQL 工具
    /// </summary>
    public static class SqlUtil
    {
        /// <summary>
        /// 生成 in 条件的值列表：'a','b'
        /// </summary>
        public static string CreateInParameter(IEnumerable<string> values)
        {
            // Each value becomes a quoted literal, with embedded quotes doubled and null turned
            // into ''. For example a, O'Neil, null gives 'a','O''Neil',''. An empty sequence gives
            // an empty string.
            return string.Join(",", values.Select(v => "'" + (v ?? string.Empty).Replace("'", "''") + "'"));
        }
    }

    /// <summary>
    /// 按实体生成sql
    /// </summary>
    public static class SqlUtils
    {
        /// <summary>
        /// select 实体属性列 from [Table]表
        /// </summary>
        public static string CreateSelectSql(System.Type entity, string prefix)
        {
            var table = (System.ComponentModel.DataAnnotations.Schema.TableAttribute)System.Attribute.GetCustomAttribute(entity, typeof(System.ComponentModel.DataAnnotations.Schema.TableAttribute));
            var columns = entity.GetProperties().Select(p => prefix + p.Name);
            // The [Table] name is used when present, otherwise the type name. With prefix "t." and
            // public properties Id and Name this gives select t.Id,t.Name from patient.
            return $"select {string.Join(",", columns)} from {table?.Name ?? entity.Name}";
        }
    }
}
