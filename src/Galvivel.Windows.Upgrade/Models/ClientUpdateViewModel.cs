namespace Galvivel.Windows.Upgrade.Models
{
    /// <summary>
    /// 客户端升级信息（网关 serviceResult.innerData）
    /// </summary>
    public class ClientUpdateViewModel
    {
        /// <summary>
        /// 升级文件根地址：{app_file_url}updateInfo.json 为文件清单，{app_file_url}{fileName} 为各文件
        /// </summary>
        public string app_file_url { get; set; }

        /// <summary>
        /// 升级后的版本号
        /// </summary>
        public string current_version { get; set; }
    }
}
