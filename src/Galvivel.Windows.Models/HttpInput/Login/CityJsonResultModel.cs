using Galvivel.Windows.Models;

namespace Galvivel.Windows.Models.HttpInput.Login
{
    /// <summary>城市搜索返回的结果模型(网站提供的)</summary>
    public class CityJsonResultModel
    {
        /// <summary>ip地址</summary>
        public string cip { get; set; }
        /// <summary>对应搜狐区域编码</summary>
        public string cid { get; set; }
        /// <summary>城市名称</summary>
        public string cname { get; set; }
    }
}
