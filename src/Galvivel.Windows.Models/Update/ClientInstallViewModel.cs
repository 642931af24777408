using Newtonsoft.Json;

namespace Galvivel.Windows.Models.Update
{
    /// <summary>
    /// os starts as "windows". JsonIgnore keeps mac out when serialized with Newtonsoft.Json.
    /// isFromPortalApp defaults to 0, which by its own comment means the app was not downloaded by
    /// the portal client.
    /// </summary>
    public class ClientInstallViewModel
    {
        /// <summary>
        /// 设备号
        /// </summary>
        public string deviceId { get; set; }
        /// <summary>
        /// 型号
        /// </summary>
        public string deviceBrand { get; set; }
        /// <summary>
        /// 操作系统版本
        /// </summary>
        public string deviceVersion { get; set; }

        /// <summary>
        /// 操作系统 
        /// </summary>
        public string os { get; set; } = "windows";
        /// <summary>
        /// 客户端产品id
        /// </summary>
        public string appClientId { get; set; }
        /// <summary>
        /// appId
        /// </summary>
        public string appId { get; set; }
        /// <summary>
        /// 客户端版本号
        /// </summary>
        public string appVersion { get; set; }
        /// <summary>
        /// IP
        /// </summary>
        public string ip { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public string appType { get; set; }
        /// <summary>
        /// 网卡信息
        /// </summary>
        [JsonIgnore]
        public string mac { get; set; }

        /// <summary>
        /// 是否由门户客户端进行下载，1是 0否
        /// </summary>
        public int isFromPortalApp { get; set; }

        /// <summary>
        /// 门户客户端产品id
        /// </summary>
        public string portalAppClientId { get; set; }

        /// <summary>
        /// 门户客户端版本
        /// </summary>
        public string portalAppVersion { get; set; }

        /// <summary>
        /// 用户所属机构ID
        /// </summary>
        public string orgInfoId { get; set; }
        /// <summary>
        /// 用户所属机构名称
        /// </summary>
        public string orgInfoName { get; set; }
    }
}
