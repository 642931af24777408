using Galvivel.Windows.BaseModel;
using Newtonsoft.Json;

namespace Galvivel.Windows.AppBusiness.Communication.Inputs.HttpRequest
{
    /// <summary>
    /// sourceType is sent as "windows" unless overwritten. startTime and endTime are Unix
    /// milliseconds, so duration is endTime minus startTime, e.g. 1500 - 1000 = 500 ms. For
    /// cmd-defined calls, sourceName and command should be null while executeData and resultData
    /// are empty strings, not null.
    /// </summary>
    public class AppLogViewModel
    {
        /// <summary>
        /// 命令来源，如果是cmd协议中定义的值，该字段应为null
        /// </summary>
        public string sourceName { get; set; }
        /// <summary>
        /// 设备型号
        /// </summary>
        public string deviceModel { get; set; }
        /// <summary>
        /// 候帆桥命令，如果是cmd协议中定义的值，该字段应为null
        /// </summary>
        public string command { get; set; }
        /// <summary>
        /// app版本
        /// </summary>
        public string appVer { get; set; }
        /// <summary>
        /// H5包名称
        /// </summary>
        public string h5PackageName { get; set; }
        /// <summary>
        /// H5包的版本
        /// </summary>
        public string h5Ver { get; set; }
        /// <summary>
        /// 备注，预留字段
        /// </summary>
        public string remark { get; set; }
        /// <summary>
        /// 设备唯一ID
        /// </summary>
        public string deviceId { get; set; }
        /// <summary>
        /// 执行开始时间戳，单位：毫秒
        /// </summary>
        public long startTime { get; set; }
        /// <summary>
        /// 执行结束时间戳，单位：毫秒
        /// </summary>
        public long endTime { get; set; }
        /// <summary>
        /// 系统版本
        /// </summary>
        public string sysVer { get; set; }
        /// <summary>
        /// 设备的mac地址
        /// </summary>
        public string mac { get; set; }
        /// <summary>
        /// 机构ID,对应cas_his_organize.org_id
        /// </summary>
        public string dataOwnerOrgId { get; set; }
        /// <summary>
        /// webview执行的js方法以及参数，格式：JSON，未执行(如cmd|getAppSystemInfo)设置为空字符串""
        /// </summary>
        public string executeData { get; set; }
        /// <summary>
        /// webview执行js方法后的返回，格式：JSON，未执行(如cmd|getAppSystemInfo)设置为空字符串""，
        /// </summary>
        public string resultData { get; set; }
        /// <summary>
        /// session_id
        /// </summary>
        public string sid { get; set; }
        /// <summary>
        /// 来源类型
        /// </summary>
        public string sourceType { get; set; } = "windows";
    }
}
