using Galvivel.DataAccess.Entities;
using System.Collections.Generic;

namespace Galvivel.Windows.DataAccess.Entities
{
    /// <summary>
    /// H5 执行的 sql：type 为 query（返回表）或 execute（事务中执行）
    /// </summary>
    public class ExecuteCommonModel
    {
        public string id { get; set; }

        public string type { get; set; }

        /// <summary>
        /// paramList starts as an empty list, so a model built in code holds no parameter sets
        /// until some are added.
        /// </summary>
        public string sql { get; set; }

        /// <summary>
        /// 每组参数执行一次
        /// </summary>
        public List<CustomDbParameter[]> paramList { get; set; } = new List<CustomDbParameter[]>();
    }

    /// <summary>
    /// H5 sql 的数据源
    /// </summary>
    public enum DataSourceTypeEnum
    {
        local,
        broker,
        remote,
        insurance
    }
}

namespace Galvivel.Windows.DataAccess { }
namespace Galvivel.Windows.DataAccess.Instances { }
