using Newtonsoft.Json;
using System.Collections.Generic;

namespace Galvivel.Windows.Models.ApiModels.AppClient
{
    /// <summary>
    /// 获取用户Web应用更新设置
    /// </summary>
    public class UserWebAppUpdateSettingModel
    {
        /// <summary>
        /// All three members are created here. A response that leaves one out still yields an empty
        /// list, an empty dictionary or a default client info rather than null.
        /// </summary>
        public UserWebAppUpdateSettingModel()
        {
            webApps = new List<UserH5UpdateSettingModel>();
            customSettings = new Dictionary<string, object>();
            clientInfo = new UserAppClientInfo();
        }

        /// <summary>
        /// 工具条集合
        /// </summary>
        public List<UserH5UpdateSettingModel> webApps { get; set; }

        /// <summary>
        /// 应用客户端信息
        /// </summary>
        public UserAppClientInfo clientInfo { get; set; }


        /// <summary>
        /// 自定义设置信息
        /// </summary>
        public Dictionary<string,object> customSettings { get; set; }
    }

    /// <summary>
    /// 工具条的更新配置
    /// </summary>
    public class UserH5UpdateSettingModel
    {
        /// <summary>
        /// 主键id
        /// </summary>
        public string version_id { get; set; }

        /// <summary>
        /// 工具条Id
        /// </summary>
        public string software_id { get; set; }

        /// <summary>
        /// 工具条名称
        /// </summary>
        public string software_name { get; set; }

        /// <summary>
        /// 之前设计为工具条类型，由于chromedevtool保存路径的需要，用其存储版本的发布渠道类型  prod|dev
        /// </summary>
        public string software_type { get; set; }

        /// <summary>
        /// app包名
        /// </summary>
        public string app_package_name { get; set; }

        /// <summary>
        /// 工具条地址
        /// </summary>
        public string webapp_url { get; set; }

        /// <summary>
        /// 本地存放路径
        /// </summary>
        public string local_path { get; set; }

        /// <summary>
        /// 安装包存放路径
        /// </summary>
        public string zip_path { get; set; }

        /// <summary>
        /// 版本
        /// </summary>
        public string version { get; set; }

        /// <summary>
        /// 是否强制升级
        /// </summary>
        public bool force_update { get; set; }

        /// <summary>
        /// 文件散列值
        /// </summary>
        public string file_hash_code { get; set; }

        /// <summary>
        /// 是否直接使用在线url【此方式url下载立即阻塞性生效，用于说明书等资料，业务端确切了解url后台能获取后再使用】
        /// </summary>
        public bool using_online_url { get; set; }

        /// <summary>
        /// Separate from local_path and zip_path. It has no JsonProperty, so its JSON key is
        /// localFilePath.
        /// </summary>
        public string localFilePath { get; set; }

        /// <summary>
        /// No attribute, so it serializes under the key app_code.
        /// </summary>
        public string app_code { get; set; }

        /// <summary>
        /// 下载次序编号
        /// </summary>
        public int index_flag { get; set; }


        /// <summary>
        /// 已下载过安装包文件了？
        /// </summary>
        public bool is_downloaded { get; set; }
    }


    /// <summary>
    /// Client identity carried in the update settings. protocolVersion is read-only and always
    /// serializes as "2.0". bigVersion, isSupportH5Cache, netStatus and deviceType start with set
    /// defaults.
    /// </summary>
    public class UserAppClientInfo
    {
        /// <summary>
        /// Newtonsoft uses this parameterless constructor when deserializing.
        /// </summary>
        public UserAppClientInfo()
        {

        }

        /// <summary>
        /// Sets only deviceId and name; every other field keeps its default.
        /// </summary>
        public UserAppClientInfo(string appName,string deviceId)
        {
            this.deviceId = deviceId;
            this.name = appName;
        }

        public string name { get; set; }

        public string version { get; set; }
        /// <summary>
        /// The JSON key follows this spelling, inner_verion, so renaming the property changes the
        /// key.
        /// </summary>
        public int inner_verion { get; set; }

        public string deviceType { get; set; } = "windowApp";
        public string appClientID { get; set; }
        public string productClientID { get; set; }
        public string token { get; set; }
        public string ip { get; set; }

        /// <summary>
        /// 存放接口及session版本信息
        /// </summary>
        [JsonProperty("protocolVersion")]
        public string protocolVersion => "2.0";//20200201流程简化，开启此参数设置

        /// <summary>
        /// 控制是否启用新加协议，避免未知风险
        /// </summary>
        public int bigVersion { get; set; } = 20220401;


        /// <summary>
        /// 设备标识
        /// </summary>
        public string deviceId { get; set; }
        public string dataOwnerOrg { get; set; }
        /// <summary>
        /// 是否支持本地缓存
        /// </summary>
        public int isSupportH5Cache { get; set; } = 1;

        /// <summary>
        /// 公司简称，如果传输为空将无法获取到toolbar授权信息
        /// </summary>
        public string companyName { get; set; }
        /// <summary>
        /// 软件id
        /// </summary>
        public string appID { get; set; }

        /// <summary>
        /// 主板序列号
        /// </summary>
        public string sn { get; set; }

        /// <summary>
        /// 网络状态 1：在线（公网网络），2：内网（客户业务前置机应用通过内网环境与藤壶过渡）
        /// 本业务调用中控制值
        /// </summary>
        public int netStatus { get; set; } = 1;

        /// <summary>
        /// 获取用户Sig标识，用于IM对接中心登录IM使用
        /// </summary>
        public string timUserSig { get; set; }

        /// <summary>
        /// 和useId保持一致
        /// </summary>
        public string timUserId { get; set; }
    }
}
