/*
 * Holds the process-wide configuration in one replaceable instance: host settings filled at
 * startup, runtime login and session data, and a nested system configuration. Code reads it
 * through Instance, and SetOfflineInstance replaces the whole object with a saved snapshot, so
 * reads after the swap see the snapshot's values. Json attributes shape that snapshot: the main
 * form is left out, and the two object-typed settings carry type names so they deserialize to
 * their concrete types.
 */
using Galvivel.Windows.BaseModel.Configs;
using Galvivel.Windows.BaseModel.GalvivelWindows;
using Galvivel.Windows.BaseModel.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Galvivel.Windows.BaseModel
{
    /// <summary>
    /// 应用全局配置（启动时由宿主程序填充，登录后由业务补充）
    /// </summary>
    public class AppBaseConfig
    {
        /// <summary>
        /// Created eagerly with default values, and not readonly because SetOfflineInstance
        /// reassigns it.
        /// </summary>
        private static AppBaseConfig instance = new AppBaseConfig();

        /// <summary>
        /// Returns the current object; a reference stored before SetOfflineInstance still points at
        /// the replaced one.
        /// </summary>
        public static AppBaseConfig Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// 离线登录时用本地保存的配置替换当前配置
        /// </summary>
        public static void SetOfflineInstance(AppBaseConfig config)
        {
            // A null snapshot is ignored, and the current configuration stays in place.
            if (config != null)
            {
                instance = config;
            }
        }

        #region 宿主程序配置
        public AppClientType ClientType { get; set; }
        public string AppClientId { get; set; }
        public string AppName { get; set; }
        public string WebAppName { get; set; }
        public string ExeName { get; set; }
        public string Namespace { get; set; }
        public string Version { get; set; }
        public int InnerVersion { get; set; }
        public string UserAgent { get; set; }
        public string GatewayUrl { get; set; }
        public string LogUrl { get; set; }
        public string WebSocketUrl { get; set; }
        public string AppHostUrl { get; set; }
        public string RegisterUrl { get; set; }
        public string DeviceId { get; set; }
        public string ComputerName { get; set; }
        public string CompanyName { get; set; }
        public string CurrentProductID { get; set; }
        public SystemEnvironmentName Environment { get; set; }
        public bool IsDevelopMode { get; set; }
        public bool IsEnableReportOperateLog { get; set; }
        /// <summary>
        /// This list and SystemConfigs are non-null on a fresh instance, unlike most
        /// reference-typed settings here.
        /// </summary>
        public List<string> noTokenClient { get; set; } = new List<string>();
        public SystemConfigModel SystemConfigs { get; set; } = new SystemConfigModel();
        #endregion

        #region 运行时信息
        public string AppId { get; set; }
        public string WorkId { get; set; }
        /// <summary>
        /// DeviceInfo, LoginInfo, UserInfo, DoctorInfo and Organizations have no initializer and
        /// stay null until assigned.
        /// </summary>
        public DeviceInfo DeviceInfo { get; set; }
        public LoginInfoModel LoginInfo { get; set; }
        public UserInfoModel UserInfo { get; set; }
        public LoginUserDoctorInfo DoctorInfo { get; set; }
        public List<LoginUserOrganizeModel> Organizations { get; set; }
        public object AppResourceInfo { get; set; }
        /// <summary>
        /// 工具栏与消息设置：离线快照里记下实际类型，离线登录还原后主窗体仍能按类型读取
        /// </summary>
        [JsonProperty(TypeNameHandling = TypeNameHandling.Auto)]
        public object SiderBarForms { get; set; }
        /// <summary>
        /// Uses the same type-name handling as SiderBarForms, so a restored snapshot gives back the
        /// original settings type rather than a JSON object.
        /// </summary>
        [JsonProperty(TypeNameHandling = TypeNameHandling.Auto)]
        public object AdvancedMessageSettings { get; set; }
        /// <summary>
        /// Values typed object without type-name handling come back from a snapshot as Json.NET
        /// tokens or primitives, not as their original types.
        /// </summary>
        public Dictionary<string, object> ProductManager { get; set; } = new Dictionary<string, object>();
        public Dictionary<string, object> AppProductInfos { get; set; } = new Dictionary<string, object>();
        public List<ProtalProductViewModel> ProductList { get; set; } = new List<ProtalProductViewModel>();
        public List<AppBehaviorInput> ReportBehaviors { get; set; } = new List<AppBehaviorInput>();
        public HardDeviceStatusModel HardDeviceStatus { get; set; } = new HardDeviceStatusModel();
        /// <summary>
        /// Keyed by DateTime and null until assigned.
        /// </summary>
        public Dictionary<DateTime, StsTokenResultModel> StsToken { get; set; }
        public SpeechTokenModel SpeechToken { get; set; }
        /// <summary>
        /// 是否加密通讯
        /// </summary>
        public bool CommunicationEncryption { get; set; }
        public bool UseWebsocket { get; set; }
        public string PublicKey { get; set; }
        public string SymmetricKey { get; set; }
        public bool OfflineLogin { get; set; }
        public bool IsOnline { get; set; }
        public bool IsEnableIdReader { get; set; }
        public bool PlayAudioVoice { get; set; }
        public bool TimKickedOff { get; set; }
        public bool TimLoginSuccess { get; set; }
        public long AppLoginTime { get; set; }
        public string CallingH5Url { get; set; }
        public string CurrentRoomId { get; set; }
        public string OrganizeDeviceId { get; set; }
        public string NodeDatabaseVersion { get; set; }
        /// <summary>
        /// 主窗体（窗体不参与序列化）
        /// </summary>
        [JsonIgnore]
        public IWindowApi MainForm { get; set; }
        #endregion
    }

    /// <summary>
    /// 系统配置
    /// </summary>
    public class SystemConfigModel
    {
        /// <summary>
        /// IM 应用标识
        /// </summary>
        public uint ImAppKey { get; set; }
        /// <summary>
        /// TimUserSig and the speech app key have no initializer and are null on a fresh
        /// SystemConfigModel.
        /// </summary>
        public TimUserSigModel TimUserSig { get; set; }
        public string AliyunSpeeckAppKey { get; set; }
    }
}
