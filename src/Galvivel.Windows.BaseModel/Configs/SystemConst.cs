/*
 * Holds a fallback IP string and the device description record kept in AppBaseConfig.DeviceInfo,
 * whose ScreenResolution field takes a ScreenResolutionName value.
 */
namespace Galvivel.Windows.BaseModel.Configs
{
    /// <summary>
    /// 系统常量
    /// </summary>
    public static class SystemConst
    {
        /// <summary>
        /// 未取得外网IP时使用的默认IP
        /// </summary>
        public static string DefaultIp = "127.0.0.1";
    }

    /// <summary>
    /// 设备信息
    /// </summary>
    public class DeviceInfo
    {
        public string DeviceBrand { get; set; }
        public string DeviceVersion { get; set; }
        public string Mac { get; set; }
        public string DeviceId { get; set; }
        public string IP { get; set; }
        public string SN { get; set; }
        /// <summary>
        /// 显示器缩放比例
        /// </summary>
        public float ScalingFactor { get; set; }
        public ScreenResolutionName ScreenResolution { get; set; }
    }
}
