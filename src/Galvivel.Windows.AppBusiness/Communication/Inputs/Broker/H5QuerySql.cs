namespace Galvivel.Windows.AppBusiness.Communication.Inputs.Broker
{
    /// <summary>
    /// queryType is a string, so the documented values are compared as "1" and "2".
    /// </summary>
    public class H5QuerySql
    {
        /// <summary>
        /// sql
        /// </summary>
        public string sql { get; set; }

        /// <summary>
        /// 统计sql
        /// </summary>
        public string totalSql { get; set; }

        /// <summary>
        /// 1=药品库查询，2=用户库查询
        /// </summary>
        public string queryType { get; set; }
    }
}
