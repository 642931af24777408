namespace Galvivel.Windows.Service.Common
{
    /// <summary>
    /// 应用配置
    /// </summary>
    public class AppConfig
    {
        /// <summary>
        /// 应用的标识
        /// </summary>
        public string Abbr { get; set; }

        /// <summary>
        /// 应用名称
        /// </summary>
        public string SourceName { get; set; }

        /// <summary>
        /// 应用产品编号
        /// </summary>
        public string ProductID { get; set; }
    }
}
