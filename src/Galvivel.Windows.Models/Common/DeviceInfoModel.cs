namespace Galvivel.Windows.Models.Common
{
    /// <summary>
    /// os, appClientId and appType have defaults, so only the device and app details need setting.
    /// appClientId is a fixed value that its comment ties to setting.json; if that setting changes,
    /// this default must change too.
    /// </summary>
    public class DeviceInfoModel
    {
        /// <summary>
		/// 操作系统 ios android windows
		/// </summary>
		public string os { get; set; } = "windows";

        /// <summary>
        /// 设备UUID
        /// </summary>
        public string deviceId { get; set; }

        /// <summary>
        /// 设备品牌
        /// </summary>
        public string deviceBrand { get; set; }

        /// <summary>
        /// 系统版本
        /// </summary>
        public string deviceVersion { get; set; }

        /// <summary>
        /// 【必填】客户端ID，取setting.json里的securityKeyCode"YunZhenShi_Client_PC"
        /// </summary>
        public string appClientId { get; set; } = "YunZhenShi_Client_PC";

        /// <summary>
        /// 【必填】应用类型
        /// </summary>
        public string appType { get; set; } = "YunZhenShi";

        /// <summary>
        /// app版本
        /// </summary>
        public string appVersion { get; set; }

        /// <summary>
        /// IP地址
        /// </summary>
        public string ip { get; set; }
    }
}
