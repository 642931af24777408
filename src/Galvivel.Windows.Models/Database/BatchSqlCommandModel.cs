/*
 * Pairs one parameterized SQL string with the dictionary of values to bind to it.
 */
using System.Collections.Generic;

namespace Galvivel.Windows.Models.Database
{
    public class BatchSqlCommandModel
    {
        /// <summary>
        /// Stores both arguments as given, so a null dictionary stays null.
        /// </summary>
        public BatchSqlCommandModel(string sql,Dictionary<string, object> ps)
        {
            Sql = sql;
            Parameters = ps;
        }
        /// <summary>
        /// 参数化的SQL
        /// </summary>
        public string Sql { get; set; }
        /// <summary>
        /// 参数
        /// </summary>
        public Dictionary<string, object> Parameters { get; set; }
    }
}
