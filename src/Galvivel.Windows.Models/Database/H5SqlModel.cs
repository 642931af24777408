using System.Collections.Generic;

namespace Galvivel.Windows.Models.Database
{
    /// <summary>
    /// dataSourceType defaults to broker, as in ConnectModel.
    /// </summary>
    public class H5SqlModel
    {
        /// <summary>
        /// sql语句集合
        /// </summary>
        public List<H5SqlDetailModel> sqlModelList { get; set; }
        /// <summary>
        /// 数据源类型,local:本地库，broker：经纪人库
        /// </summary>
        public string dataSourceType { get; set; } = "broker";

    }
    /// <summary>
    /// paramList holds name-to-value maps for sqlTemplate. updateTime is text, not a DateTime.
    /// sqlType is 1 for insert and 2 for update.
    /// </summary>
    public class H5SqlDetailModel
    {
        /// <summary>
        /// window 端sql语句id 主键，主要做唯一性校验
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// 1:表示insert,2：表示update
        /// </summary>
        public int sqlType { get; set; }

        /// <summary>
        /// 动态sql模板
        /// </summary>
        public string sqlTemplate { get; set; }

        /// <summary>
        /// sql语句参数集合
        /// </summary>
        public List<Dictionary<string, object>> paramList { get; set; }

        /// <summary>
        /// 需要同步到中心数据的库表名
        /// </summary>
        public string syncTable { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary>
        public string updateTime { get; set; }
    }
}
