using Galvivel.Windows.BaseModel;
using System.Collections.Generic;

namespace Galvivel.Windows.AppBusiness.Communication.Inputs.Broker
{
    /// <summary>
    /// executeSqls is not created by default; a payload without it leaves the list null.
    /// </summary>
    public class H5ExecuteSql
    {
        /// <summary>
        /// sql列表
        /// </summary>
        public List<H5ExecuteSqlDetails> executeSqls { get; set; }
    }

    /// <summary>
    /// sqls is likewise null when absent. updateTime stays a string and is not parsed here.
    /// </summary>
    public class H5ExecuteSqlDetails
    {
        /// <summary>
        /// sql列表
        /// </summary>
        public List<string> sqls { get; set; }

        /// <summary>
        /// 同步表名称，sql同步表名称
        /// </summary>
        public string syncTable { get; set; }

        /// <summary>
        /// 业务编码
        /// </summary>
        public int sqlType { get; set; }

        /// <summary>
        /// 开屏时间
        /// </summary>
        public string updateTime { get; set; }
    }
}
