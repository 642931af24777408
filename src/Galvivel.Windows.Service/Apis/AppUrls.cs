/*
 * Builds the addresses of the server endpoints the client calls. The static constructor reads the
 * gateway base address from AppBaseConfig.Instance once and caches it, together with a derived
 * "/appClient" base. Each Login property then joins a fixed path onto one of those cached values
 * whenever it is read. ThirdParty works on its own: it reads an application setting and does not
 * depend on the cached gateway values.
 */
using Galvivel.Windows.BaseModel;

namespace Galvivel.Windows.Service.Apis
{
    /// <summary>
    /// Every value here is a plain string join of a cached base and a fixed path. Callers get a
    /// full address and need not know which base a path belongs to.
    /// </summary>
    public static class AppUrls
    {
        /// <summary>
        /// This is the gateway root from AppBaseConfig.Instance.GatewayUrl. Most Login paths are
        /// joined straight onto it. It is read once in the static constructor, so a GatewayUrl
        /// changed later is not seen by this class.
        /// </summary>
        private static string baseUrl;
        /// <summary>
        /// This is baseUrl plus "/appClient". For example, if baseUrl is "G", then
        /// QueryAppClientInfo reads as "G/appClient/App/QueryAppClientInfo". A property written as
        /// baseUrl + "/appClient/App/..." gives the same address as appBaseUrl + "/App/...".
        /// </summary>
        private static string appBaseUrl;
        private static string logUrl;

        /// <summary>
        /// The type initializer runs once, before the first use of any static field of AppUrls. In
        /// practice that is the first read of any Login property, so AppBaseConfig.Instance must
        /// hold its final values by then. If this constructor throws, the runtime reports a
        /// TypeInitializationException, and every later read of a Login property fails the same
        /// way.
        /// </summary>
        static AppUrls()
        {
            // If GatewayUrl is null, C# string concatenation treats it as empty. Every Login
            // address then starts directly with its path, such as "/uaapi/user/dologin", with no
            // host in front.
            baseUrl = AppBaseConfig.Instance.GatewayUrl;
            // Paths are joined with plain concatenation, so the base is expected to have no
            // trailing slash. For example, a GatewayUrl of "G/" would give "G//appClient".
            appBaseUrl = baseUrl + "/appClient";
            logUrl = AppBaseConfig.Instance.LogUrl;
        }

        /// <summary>
        /// Each property is expression-bodied, so a new string is built from the cached bases on
        /// every read. Some properties give exactly the same address: QueryDoctorOrganizeNew and
        /// QueryStaffOrganizeUrl are one example. Editing one such path does not change its twin.
        /// </summary>
        public static class Login
        {
            /// <summary>
            /// 1.3.1.	通过APP标识码请求APP客户端配置(不需要token)
            /// </summary>
            public static string QueryAppClientInfo => appBaseUrl + "/App/QueryAppClientInfo";

            /// <summary>
            /// 1.3.2.	获取登录的短信验证码（免密登录）
            /// </summary>
            public static string GetValidateCodeUrl => baseUrl + "/uaapi/user/sendloginSms";

            /// <summary>
            /// 1.3.3.	获取绑定手机的短信验证码url
            /// </summary>
            public static string GetBindPhoneValidateCodeUrl => baseUrl + "/uaapi/user/sendSms4login";

            /// <summary>
            /// 1.3.4.	短信登录url
            /// </summary>
            public static string SmsDoLoginUrl => baseUrl + "/uaapi/user/smsdologin";

            /// <summary>
            /// 1.3.5.	手机密码登录
            /// </summary>
            public static string PasswordDoLoginUrl => baseUrl + "/uaapi/user/dologin";
            /// <summary>
            /// 1.3.8.	微诊所免密登录
            /// </summary>
            public static string DoUuidlogin2Url => baseUrl + "/uaapi/user/doUuidlogin2";

            /// <summary>
            /// 1.3.9.	免密登录url
            /// </summary>
            public static string SmsdologinUnPassword => baseUrl + "/uaapi/user/smsdologinUnPassword";

            /// <summary>
            /// 1.3.11.	微信登录
            /// </summary>
            public static string WechatDoLoginUrl => baseUrl + "/uaapi/user/doWXlogin";

            /// <summary>
            /// 1.3.7.	根据token获取个人资料
            /// </summary>
            public static string SelectHumanByToken => baseUrl + "/mserver/human/selectHumanByToken";

            /// <summary>
            /// 1.3.14.	刷新token(会返回最新的用户Token)
            /// </summary>
            public static string RefreshTokenUrl => baseUrl + "/uaapi/user/refreshToken";

            /// <summary>
            /// 1.2.6.	IM的Cnf配置(不需要token)
            /// </summary>
            public static string ImLoginUrl => baseUrl + "/im/userSig/getUserSigByToken";

            /// <summary>
            /// 1.2.7.	分配获取WorkId(不需要token)
            /// </summary>
            public static string AssignWorkerId => baseUrl + "/lid/workerId/assign";
            /// <summary>
            /// 1.2.9.获取阿里直播频道凭证
            /// </summary>
            public static string LiveBroadcastUserSigUrl => appBaseUrl + "/Broadcast/QueryBroadcastUserSig";

            /// <summary>
            /// 1.3.3.	获取绑定手机的短信验证码url
            /// </summary>
            public static string BindPhoneUrl => baseUrl + "/uaapi/user/sendSms4Linkmanlogin";

            /// <summary>
            /// 1.3.4.	确认绑定手机验证码url
            /// </summary>
            public static string BindPhoneConfirmUrl => baseUrl + "/uaapi/user/confirm4Linkmanlogin";

            /// <summary>
            /// //1.3.13.	获取修改密码验证码(App专用)（APP调用）
            /// </summary>
            public static string GetModifyPasswordValidateCodeUrl => baseUrl + "/uaapi/user/sendSms4loginPwd";

            /// <summary>
            /// 1.3.12.	重置密码－APP
            /// </summary>
            public static string ResetPasswordUrl => baseUrl + "/uaapi/user/loginPwdforget";

            /// <summary>
            /// 1.3.6.	获取创建账号的短信验证码
            /// </summary>
            public static string GetCreateAccountValidateCodeUrl => baseUrl + "/uaapi/user/sendCreatUserSmslog";

            /// <summary>
            /// 1.3.10.	创建账号--注册
            /// </summary>
            public static string RegisterUrl => baseUrl + "/ca/systemHumanApply/createFromSms";

            /// <summary>
            /// 系统基础时间
            /// </summary>
            public static string QueryServerUnixTimestamp => baseUrl + "/appClient/App/QueryServerUnixTimestamp";

            /// <summary>
            /// 根据App标识码及当前操作系统查询H5缓存的子目录(不需要token)
            /// </summary>
            public static string QueryUserWebAppUpdateSettingFromAppV2 => appBaseUrl + "/App/QueryUserWebAppUpdateSettingFromAppV2";

            /// <summary>
            /// 根据用户标识查询H5缓存的子目录(需要token)
            /// </summary>
            public static string GetUserWebAppUpdateSettingV2 => appBaseUrl + "/App/QueryUserWebAppUpdateSettingV2";
            /// <summary>
            /// 查询web url
            /// </summary>
            public static string GetToolbarMenus => baseUrl + "/appClient/App/QueryToolbarMenus";

            /// <summary>
            /// 查询H5工具栏菜单
            /// </summary>
            public static string GetPortalToolbarMenus => baseUrl + "/appClient/Portal/QueryPortalToolbarMenus";

            /// <summary>
            /// 1.3.17.	查询客户端升级设置(需要token)
            /// </summary>
            public static string GetClientUpdateSetting => appBaseUrl + "/App/QueryAppClientUpdate";

            /// <summary>
            /// 1.3.18.	记录应用下载日志(需要token)
            /// </summary>
            public static string SaveClientInstallInfo => appBaseUrl + "/App/SaveClientInstallInfo";

            /// <summary>
            /// 1.3.19.机构记录应用下载日志(需要token)
            /// </summary>
            public static string SaveOrganizationClientInstallInfo => baseUrl + "/appClient/App/SaveOrganizationClientInstallInfo";

            /// <summary>
            /// 1.3.20.修改客户端版本(需要token)
            /// </summary>
            public static string UpdateClientVersion => appBaseUrl + "/App/SaveUserUpdateInfo";

            /// <summary>
            /// 1.3.21.机构记录h5更新日志(需要token)
            /// </summary>
            public static string SaveOrganizationH5UpdateInfo => baseUrl + "/appClient/App/SaveOrganizationResourceUpdateInfo";

            /// <summary>
            /// 1.2.8.获取Sts-token(需要token)
            /// </summary>
            public static string GetStsTokenUrl => baseUrl + "/osssign/sign/getStsToken";

            /// <summary>
            /// 1.2.10.进入房间之前调用获取课程及相关http地址，及修改这个人在这个课程的账户状态(需要token)
            /// </summary>
            public static string ReportUserEnterBroadcastRoom => appBaseUrl + "/Broadcast/ReportUserEnterLeaveRoom";
            /// <summary>
            /// 1.3.20.	获取阿里云语音转化凭证（不需要token）
            /// </summary>
            public static string AliyunSpeeckTokenUrl => baseUrl + "/osssign/sign/getNlsToken";

            /// <summary>
            /// 获取App查询条码配置
            /// </summary>
            public static string QrcodeXpathUrl => appBaseUrl + "/App/QueryQrcodeXpath";

            /// <summary>
            /// 查询第三方免密登录地址
            /// </summary>
            public static string QrCodeLoginUrl => appBaseUrl + "/App/QueryQrcodeLoginUrl";

            /// <summary>
            /// 判断是否有进入待开始直播间的权限
            /// </summary>
            public static string CheckRoomPower => appBaseUrl + "/Broadcast/AllowAudienceEnterRoomFromApp";

            /// <summary>
            /// 查询是否使用新协议
            /// </summary>
            public static string CheckUseNewProtocolUrl => appBaseUrl + "/App/CheckUseNewProtocol";

            /// <summary>
            /// 获取是否可以加速支付链接
            /// </summary>
            public static string QueryUserAcceleratedLinkSetting => appBaseUrl + "/App/QueryUserAcceleratedLinkSetting";
            /// <summary>
            /// 短视频列表
            /// </summary>
            public static string QueryShortVideosPlayListUrl => appBaseUrl + "/Broadcast/QueryShortVideosPlayList";
            /// <summary>
            /// 保存播放记录
            /// </summary>
            public static string SaveShortVideosPlayRecordUrl => appBaseUrl + "/Broadcast/SaveShortVideosPlayRecord";
            /// <summary>
            /// 想看的更多短视频
            /// </summary>
            public static string QueryShortVideosMorePlayRecordUrl => appBaseUrl + "/Broadcast/QueryShortVideosMorePlayRecord";
            /// <summary>
            /// 3.1.公卫系统权限
            /// </summary>
            public static string QueryThirdModulePurviewUrl => appBaseUrl + "/App/QueryThirdModulePurview";
            /// <summary>
            /// 查询App关创消息类型配置信息及频道配置
            /// </summary>
            public static string QueryAppMessageTypeSettingAndChannel => appBaseUrl + "/App/QueryAppMessageTypeSettingAndChannel";

            /// <summary>
            /// 查询医生所属机构列表
            /// </summary>
            public static string QueryDoctorOrganizeNew => $"{baseUrl}/yzsserver/clhi/queryStaffOrganize";

            /// <summary>
            /// 切换机构接口
            /// </summary>
            public static string ChangeDoctorOrganizeNew => $"{baseUrl}/yzsserver/clhi/changeYgjStaffOrganize";
            /// <summary>
            /// 判断online设备是否登录
            /// </summary>
            public static string QueryCurrentLoginHumanInfoByToken => baseUrl + @"/yzsserver/clhi/queryYgjCurrentLoginHumanInfoByToken";
            /// <summary>
            /// 获取公钥
            /// </summary>
            public static string GetPublicKey => baseUrl + "/secretkey/security/getPublicKey";
            /// <summary>
            /// 重置公钥
            /// </summary>
            public static string ResetPublicKey => baseUrl + "/secretkey/security/resetPublicKey";
            /// <summary>
            /// 保存对称密钥
            /// </summary>
            public static string SaveSymmetricKey => baseUrl + "/secretkey/security/saveSymmetricKey";

            /// <summary>
            /// 查询机构医师列表
            /// </summary>
            public static string QueryStaffOrganizeUrl => $"{baseUrl}/yzsserver/clhi/queryStaffOrganize";

            /// <summary>
            /// 判断online设备是否登录
            /// </summary>
            public static string QueryYgjCurrentLoginHumanInfoByToken => baseUrl + @"/yzsserver/clhi/queryYgjCurrentLoginHumanInfoByToken";

            /// <summary>
            /// 切换机构接口
            /// </summary>
            public static string ChangeYgjStaffOrganize => $"{baseUrl}/yzsserver/clhi/changeYgjStaffOrganize";

            /// <summary>
            /// 退出登录
            /// </summary>
            public static string LoseLogin => $"{baseUrl}/mserver/user/loseLoginAllByToken";
        }

        /// <summary>
        /// GetInternetIp reads the "InternetIpUrl" application setting on every access. It returns
        /// the fixed default only when that key is missing, because the lookup then gives null. It
        /// touches no AppUrls field, so reading it does not run the static constructor.
        /// </summary>
        public static class ThirdParty
        {
            /// <summary>
            /// 获取外网IP
            /// </summary>
            public static string GetInternetIp => System.Configuration.ConfigurationManager.AppSettings["InternetIpUrl"] ?? "https://ipinfo.io/ip";
        }
    }
}
