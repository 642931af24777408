/*
 * Builds an error log record for upload. The constructors fill device, version and source fields
 * from AppBaseConfig and ProductInfo and compose errCode and errMsg; the request overload also
 * adds the request URL, parameters and result. The static ErrorCode constants are meant as the
 * errCode argument, and GalvivelLogLevel supplies the errLevel text.
 */
using System;
using Galvivel.Windows.BaseModel;
namespace Galvivel.Windows.SystemLog
{
    public class LogViewModel
    {
        /// <summary>
        /// The constructor puts "WIN" and the product abbreviation in front of these, so callers
        /// pass only this ten-digit tail.
        /// </summary>
        public static string ErrorCode_SystemCrash = "0000000001";
        public static string ErrorCode_HttpRequestInstability = "0001000001";
        public static string ErrorCode_HttpRequestOtherError = "0001000002";
        public static string ErrorCode_HttpRequestTokenExpired = "0001000003";
        public static string ErrorCode_HttpRequestTokenEmpty = "0001000004";
        public static string ErrorCode_HttpRequestBadGatewayOrTimeOut = "0001000005";
        public static string ErrorCode_HttpRequestDenied = "0001000006";
        public static string ErrorCode_HttpRequestApiError = "0001000007";
        public static string ErrorCode_LoginProcessFail = "0002000001";
        public static string ErrorCode_LoginInitializationFail = "0002000002";
        public static string ErrorCode_MainLoadMenuFail = "0002000003";
        public static string ErrorCode_MainOpenSubWindowFail = "0002000004";
        public static string ErrorCode_ProtocolParseFail = "0003000001";
        public static string ErrorCode_ProtocolExecuteFail = "0003000002";

        /// <summary>
        /// SetPrefix runs from every constructor and replaces this default with the configured
        /// abbreviation.
        /// </summary>
        private string prefix = "yzs";
        private void SetPrefix()
        {
            var config = ProductInfo.GetAppCodeConfig(AppBaseConfig.Instance.ClientType);
            this.prefix = config.Abbr;
            this.sourceName = config.SourceName;
        }

        public LogViewModel(GalvivelLogLevel level, string errCode, string errMsg, string sid = "", string eventName = "", string executeTime = "")
        {
            // This must run before errCode is composed, because that line reads prefix.
            SetPrefix();
            // Duplicate enum names such as WARN and Warn share a value, so ToString may give
            // either, but lowercasing yields "warn" in both cases.
            this.errLevel = level.ToString().ToLower();
            // For example, an abbreviation of "xy" and errCode "0001000003" give
            // "WINxy0001000003".
            this.errCode = "WIN" + this.prefix + errCode;
            // The app id and ", " go in front, so a message of "timeout" becomes the app id
            // followed by ", timeout".
            this.errMsg = AppBaseConfig.Instance.AppId + ", " + errMsg;
            this.eventName = eventName;
            this.executeTime = executeTime;
            this.sid = sid;
            // When DeviceInfo is null, this and the other device fields stay null instead of
            // throwing.
            this.operIp = AppBaseConfig.Instance.DeviceInfo?.IP;
            this.sysVer = AppBaseConfig.Instance.DeviceInfo?.DeviceVersion;
            this.appVer = AppBaseConfig.Instance.Version;
            this.userAgent = AppBaseConfig.Instance.UserAgent;
            this.deviceId = AppBaseConfig.Instance.DeviceInfo?.DeviceId;
            this.deviceModel = AppBaseConfig.Instance.DeviceInfo?.DeviceBrand;
            this.mac = AppBaseConfig.Instance.DeviceInfo?.Mac;
        }
        /// <summary>
        /// Unlike the first constructor, executeTime defaults to "0" here rather than an empty
        /// string.
        /// </summary>
        public LogViewModel(GalvivelLogLevel level, string errCode, string errMsg,string reqUrl, string reqParam, string reqResult, string sid = "", string eventName = "", string executeTime = "0")
            : this(level, errCode, errMsg, sid, eventName, executeTime)
        {
            this.reqUrl = reqUrl;
            this.reqParam = reqParam;
            this.reqResult = reqResult;
        }
        public string sourceName { get; set; }
        public string sourceType { get; set; } = "windows";
        public string eventName { get; set; }
        public string appVer { get; set; }
        public string userAgent { get; set; }
        public string errLevel { get; set; }
        public string errCode { get; set; }
        public string errMsg { get; set; }
        public string executeTime { get; set; }
        public string remark { get; set; }
        public string deviceId { get; set; }
        public string deviceModel { get; set; }
        public string sysVer { get; set; }
        public string mac { get; set; }
        public string packageName { get; set; }
        public string reqUrl { get; set; }
        public string reqParam { get; set; }
        public string reqResult { get; set; }
        public string operIp { get; set; }
        public string sid { get; set; }
        public string token { get; set; }
        public string operId { get; set; }
    }
    /// <summary>
    /// Log severities; each value sets errLevel through its lowercased name.
    /// </summary>
    public enum GalvivelLogLevel : int
    {
        /// <summary>
        /// Warn
        /// </summary>
        Warn = 0,
        /// <summary>
        /// Error
        /// </summary>
        Error = 1,
        /// <summary>
        /// Info
        /// </summary>
        Info = 3,
        /// <summary>
        /// Crash
        /// </summary>
        Crash = 4,
        /// <summary>
        /// The values skip 2, so casting 2 to this enum gives no named member.
        /// </summary>
        Debug = 5,
        Fatal = 6,
        /// <summary>
        /// These uppercase aliases reuse the values of Warn, Error and Info rather than adding new
        /// levels.
        /// </summary>
        WARN = Warn,
        ERROR = Error,
        INFO = Info
    }
}
