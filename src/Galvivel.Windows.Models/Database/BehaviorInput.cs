using Newtonsoft.Json;

namespace Galvivel.Windows.Models.Database
{
    /// <summary>
    /// There are no JsonProperty attributes here, so Newtonsoft.Json uses these lower-case property
    /// names as the JSON keys. Renaming a property changes the payload.
    /// </summary>
    public class BehaviorInput
    {
        /// <summary>
        /// 用户操作行为--兼容DataChange(数据变更)
        /// </summary>
        public string operation { get; set; }
        public string url { get; set; }
        public string evt { get; set; }
        /// <summary>
        /// DOM 元素的目标
        /// </summary>
        public string target { get; set; }
        /// <summary>
        /// 鼠标点击时的坐标
        /// </summary>
        public object data { get; set; }
        /// <summary>
        /// 如果是视频，表示视频播放的起始时间
        /// </summary>
        public long? startTime { get; set; }
        /// <summary>
        /// 如果是视频，表示视频播放的结束时间
        /// </summary>
        public long? endTime { get; set; }
        /// <summary>
        /// h5、Windows、Editor
        /// </summary>
        public string fromType { get; set; }
    }
    /// <summary>
    /// Carries the operation arguments as one string. The report holds a list of these under
    /// h5Behaviors.
    /// </summary>
    public class BehaviorViewModel
    {
        /// <summary>
        /// 操作参数
        /// </summary>
        public string args { get; set; }
    }

    /// <summary>
    /// 短视频行为实体
    /// </summary>
    public class ShortVideoBehaviorInput
    {
        /// <summary>
        /// 短视频id
        /// </summary>
        [JsonProperty("videoId")]
        public string video_id { get; set; }
        /// <summary>
        /// 开始时间 秒
        /// </summary>
        [JsonProperty("startTime")]
        public long start_time { get; set; }
        /// <summary>
        /// 结束时间  秒
        /// </summary>
        [JsonProperty("endTime")]
        public long end_time { get; set; }
        /// <summary>
        /// 离开视频时间  0 未离开，为当前时间
        /// </summary>
        [JsonProperty("leaveVideoTime")]
        public long leave_video_time { get; set; }
        /// <summary>
        /// 是否主动离开 1是 0否
        /// </summary>
        [JsonProperty("isLeaveActive")]
        public int is_leave_active { get; set; }
        /// <summary>
        /// 是否快进当前视频 1快进 0否
        /// </summary>
        [JsonProperty("isForward")]
        public int is_forward { get; set; }
        /// <summary>
        /// JsonIgnore keeps report_date out of the JSON, so it is only visible locally. The other
        /// fields in this class are sent under the camelCase keys set by JsonProperty, whatever
        /// their snake_case C# names.
        /// </summary>
        [JsonIgnore]
        public int report_date { get; set; }
    }

    /// <summary>
    /// APi请求行为上报
    /// </summary>
    public class ApiRequestBehaviorInput
    {
        /// <summary>
        /// 请求路径
        /// </summary>
        [JsonProperty("url")]
        public string url { get; set; }
        /// <summary>
        /// 开始时间
        /// </summary>
        [JsonProperty("startTime")]
        public long startTime { get; set; }
        /// <summary>
        /// 结束时间
        /// </summary>
        [JsonProperty("endTime")]
        public long endTime { get; set; }
        /// <summary>
        /// ip
        /// </summary>
        [JsonProperty("ip")]
        public string ip { get; set; }
        /// <summary>
        /// 用户id
        /// </summary>
        [JsonProperty("userId")]
        public string userId { get; set; }
        /// <summary>
        /// http https 
        /// </summary>
        [JsonProperty("protocolType")]
        public string protocolType { get; set; }
        /// <summary>
        /// 结果
        /// </summary>
        [JsonProperty("result")]
        public string result { get; set; }
        /// <summary>
        /// As with the other fields, the key urlType comes from the attribute, so the property can
        /// be renamed without changing the payload.
        /// </summary>
        [JsonProperty("urlType")]
        public string urlType { get; set; }
    }
    /// <summary>
    /// 行为输出实体
    /// </summary>
    public class BehaviorReportViewModel
    {
        /// <summary>
        /// 数据结构版本号
        /// </summary>
        public string version { get; set; } = "v6";
        /// <summary>
        /// Starts all four lists empty rather than null, so callers can Add without a null check.
        /// An empty report then serializes each list as [] instead of null. version starts as "v6"
        /// unless it is overwritten.
        /// </summary>
        public BehaviorReportViewModel()
        {
            this.shortVideos = new System.Collections.Generic.List<ShortVideoBehaviorInput>();
            this.appBehaviors = new System.Collections.Generic.List<BaseModel.AppBehaviorInput>();
            this.h5Behaviors = new System.Collections.Generic.List<BehaviorViewModel>();
            this.apiRequestBehaviors = new System.Collections.Generic.List<ApiRequestBehaviorInput>();
        }
        /// <summary>
        /// 应用id
        /// <para/>h5 h5web.deviceid
        /// <para/>客户端 APPClientId
        /// <para/>编辑器 编辑器Id
        /// </summary>
        public string appId { get; set; }
        /// <summary>
        /// 设备id
        /// </summary>
        public string deviceId { get; set; }
        /// <summary>
        /// 1窗口 2浏览器 3编辑器
        /// </summary>
        public string appType { get; set; }
        /// <summary>
        /// 应用版本号
        /// </summary>
        public string appVersion { get; set; }
        /// <summary>
        /// 屏幕分辨率-宽
        /// </summary>
        public int width { get; set; }
        /// <summary>
        /// 屏幕分辨率-高
        /// </summary>
        public int height { get; set; }
        /// <summary>
        /// 窗口行为
        /// </summary>
        public System.Collections.Generic.List<BaseModel.AppBehaviorInput> appBehaviors { get; set; }
        /// <summary>
        /// h5行为
        /// </summary>
        public System.Collections.Generic.List<BehaviorViewModel> h5Behaviors { get; set; }
        /// <summary>
        /// 短视频行为
        /// </summary>
        public System.Collections.Generic.List<ShortVideoBehaviorInput> shortVideos { get; set; }
        /// <summary>
        /// api请求
        /// </summary>
        public System.Collections.Generic.List<ApiRequestBehaviorInput> apiRequestBehaviors { get; set; }
    }
}
