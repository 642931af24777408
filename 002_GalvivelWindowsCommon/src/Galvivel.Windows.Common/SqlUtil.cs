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
            return string.Join(",", values.Select(v => "'" + (v ?? string.Empty).Replace("'", "''") + "'"));
        }
    }
}
