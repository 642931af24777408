namespace Galvivel.Windows.Models.Database
{
    /// <summary>
    /// dataSourceType defaults to broker; set it to local to target the local database.
    /// </summary>
    public class ConnectModel
    {
        /// <summary>
        /// 数据库链接字符串
        /// </summary>
        public string dbStr { get; set; }

        /// <summary>
        /// 数据库访问提供的程序
        /// </summary>
        public string dbProvider { get; set; }
        /// <summary>
        /// 数据源类型,local:本地库，broker：经纪人库
        /// </summary>
        public string dataSourceType { get; set; } = "broker";

    }
}
