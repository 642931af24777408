/*
 * Runs the desktop client's startup sequence and then shows the login, startup and main windows
 * that match the chosen form type. StartUp does the work in order: it quits if the same executable
 * is already running, installs global exception handlers and runs the caller's pre-action. It then
 * loads device identity from the registry, checks for updates, wires the AppEvent callbacks and,
 * unless offline login applies, initializes the IM SDK and fetches app settings from the server.
 * Only after that does it set up CEF and IM and pick a login and main form. Shared state lives in
 * AppBaseConfig.Instance, which every step reads or fills for later steps.
 */
using Galvivel.Windows.AppBusiness.General;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.BaseModel.Configs;
using Galvivel.Windows.CefBrowser;
using Galvivel.Windows.CefBrowser.Internals;
using Galvivel.Windows.ClientBase;
using Galvivel.Windows.Common;
using Galvivel.Windows.Common.Winform;
using Galvivel.Windows.Models.ApiModels.AppClient;
using Galvivel.Windows.Service.Apis;
using Galvivel.Windows.Service.Network;
using Galvivel.Windows.SystemLog;
using Galvivel.Windows.TIMSdk;
using Galvivel.Windows.UICommon.Resources;
using Galvivel.Windows.UICommon.UIFrames.Common.Trtc;
using Galvivel.Windows.UICommon.UIFrames.Forms;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Galvivel.Windows.AppCommon
{
    public static class ApplicationBase
    {
        /// <summary>
        /// P/Invoke binding to a native export, called with the cdecl convention; calling it hands
        /// control to that library's function.
        /// </summary>
        [DllImport("Dll2.dll", EntryPoint = "TriggerSEHException", CallingConvention = CallingConvention.Cdecl)]
        public static extern void TriggerSEHException();

        /// <summary>
        /// 启动应用
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        public static void StartUp(Action preAction, FormTypeEnum formTypeEnum = FormTypeEnum.Normal)
        {
            // Only a process started from the same full executable path counts, so a copy
            // installed in another folder does not block startup; the second launch simply returns
            // without any message.
            Process process = RunningInstance(AppBaseConfig.Instance.ExeName);
            if (process != null)
                return;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // The handlers are attached before preAction and the rest of startup, so failures in
            // those steps already reach the central ApplicationException handlers.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            Application.ThreadException += ApplicationException.Application_ThreadException;
            AppDomain.CurrentDomain.UnhandledException += ApplicationException.CurrentDomain_UnhandledException;
            System.Threading.Tasks.TaskScheduler.UnobservedTaskException += ApplicationException.TaskScheduler_UnobservedTaskException;
            try
            {
                // A failing pre-action is only logged; startup goes on regardless.
                preAction?.Invoke();
            }
            catch (Exception e1)
            {
                LogHelper.UploadLog(new LogViewModel(GalvivelLogLevel.Error, LogViewModel.ErrorCode_LoginInitializationFail, "初始化出错" + e1.Message + e1.StackTrace, nameof(StartUp)));
            }
            ///初始化时异常
            try
            {
                // Must run before InitAppEventAndBaseInfo, which copies DeviceInfo, AppId and
                // DeviceId into AppResourceInfo.
                LoadDeviceInfoAppId();

                #region 检测客户端更新

                // ClientUpdate returns 0 when the update check failed, 1 when no update is needed
                // and 2 when an update is required; on 2 it either hands off to the updater or
                // tells the user the updater is missing, and startup stops here.
                int updateResult = ClientUpdate();
                if (updateResult == 2)
                    return;

                #endregion 检测客户端更新

                #region 应用初始化

                InitAppEventAndBaseInfo();

                AppBaseConfig.Instance.OfflineLogin = false;
                // The offline client type is matched both by its plain value and by that value
                // plus 1000000. Offline login applies only when the update request itself failed
                // (result 0), so a reachable server always takes the online path.
                if (AppBaseConfig.Instance.ClientType == AppClientType.ChiWeiOffline || (int)AppBaseConfig.Instance.ClientType == (int)AppClientType.ChiWeiOffline + 1000000)
                {
                    if (updateResult == 0)
                    {
                        AppBaseConfig.Instance.OfflineLogin = true;
                    }
                }

                #region API调用初始化工作（Token验证）

                if (!AppBaseConfig.Instance.OfflineLogin)
                {
                    // Network monitoring starts before the API calls so that, on failure,
                    // IsConnected can tell a network problem apart from a server-side error.
                    NetStatusService.GetInstance().Start();
                    var initResult = InitAppInfoFromApi();
                    if (initResult.success == false)
                    {
                        string errorMeg = string.Empty;
                        if (NetStatusService.GetInstance().IsConnected == false)
                        {
                            errorMeg = "网络异常，请先检查网络，能正常连网后再启动！";
                            MessageBoxEx.Show(errorMeg, "温馨提示");
                        }
                        else
                        {
                            // Shows the first error collected by InitAppInfoFromApi, or a generic
                            // message when none was set.
                            MessageBoxEx.Show(string.IsNullOrEmpty(initResult.errorMsg) ? "APP初始化失败，请重新启动!" : initResult.errorMsg, "温馨提示");
                        }
                        LogHelper.UploadLog(new LogViewModel(GalvivelLogLevel.Error, LogViewModel.ErrorCode_LoginInitializationFail, "APP初始化出错" + errorMeg + initResult.errorMsg, "ApplicationBase.InitApp"));
                        return;
                    }
                }

                #endregion API调用初始化工作（Token验证）

                #endregion 应用初始化
            }
            catch (AccessViolationException ave)
            {
                // These catches report the error and then fall through to the UI block below,
                // unless the called handler ends the process itself.
                ApplicationException.Application_CorruptedException(ave, "捕获到访问违规异常");
            }
            catch (BadImageFormatException bfe)
            {
                ApplicationException.Application_CorruptedException(bfe, "程序集加载错误");
            }
            catch (SEHException sehe)
            {
                ApplicationException.Application_CorruptedException(sehe, "结构化异常");
            }
            catch (StackOverflowException soe)
            {
                ApplicationException.Application_CorruptedException(soe, "栈溢出");
            }
            catch (ExecutionEngineException eee)
            {
                ApplicationException.Application_CorruptedException(eee, "执行引擎异常");
            }
            catch (Exception e)
            {
                ApplicationException.Application_FailException(e, "初始化时异常退出");
            }

            ///应用启动时出现异常
            try
            {
                // The resource provider is set before any form is built, since the forms below may
                // look up resources through ResourceHelper.
                ResourceHelper.Provider = new AppResourceProvider();
                var frmLaunch = new FrmLaunch();
                frmLaunch.Show();
                frmLaunch.Close();
              
                // CEF setup comes before any form that might host a browser, and TIM is
                // initialized after it, ahead of the login dialogs.
                InitCefSettings();
                ///Tim初始化
                TimHandler.Instance.Init();
                switch (formTypeEnum)
                {
                    case FormTypeEnum.Normal:
                        // The audio/video engine is set up only for the Normal and Tab types and
                        // is released after the main loop ends or a dialog is cancelled. Insurance
                        // and Browser never touch it.
                        _broadcastService.InitTXLiteAV();
                        #region 显示登陆界面

                        Form frm;
                        // The login form depends on the client type; the ReverseTimeCapsule check
                        // compares against that type's value plus 1000000, and the two Endo types
                        // use FrmLogin with false as the last argument, where every other
                        // unmatched type passes true.
                        if (AppBaseConfig.Instance.ClientType == AppClientType.CloudChamberlain)
                        {
                            frm = new FrmCloudChamberlainLogin(AppBaseConfig.Instance.ClientType, AppBaseConfig.Instance.AppName, AppBaseConfig.Instance.WebAppName);
                        }
                        else if (AppBaseConfig.Instance.ClientType == AppClientType.CloudWisdomHealthHospital ||
                                 AppBaseConfig.Instance.ClientType == AppClientType.CloudWisdomHealthTownClinic ||
                                 AppBaseConfig.Instance.ClientType == AppClientType.CloudWisdomHealthDoctorApp)
                        {
                            frm = new FrmLoginNoTab(AppBaseConfig.Instance.ClientType, AppBaseConfig.Instance.AppName, AppBaseConfig.Instance.WebAppName);
                        }
                        else if ((int)AppBaseConfig.Instance.ClientType == (int)AppClientType.ReverseTimeCapsule + 1000000)
                        {
                            frm = new FrmLoginReverseTimeCapsule(AppBaseConfig.Instance.ClientType, AppBaseConfig.Instance.AppName, AppBaseConfig.Instance.WebAppName);
                        }
                        else if (AppBaseConfig.Instance.ClientType == AppClientType.WisdomHealthClientEndo || AppBaseConfig.Instance.ClientType == AppClientType.WisdomHealthClientEndo_Dynamic)
                        {
                            frm = new FrmLogin(AppBaseConfig.Instance.ClientType, AppBaseConfig.Instance.AppName, AppBaseConfig.Instance.WebAppName, false);
                        }
                        else if (AppBaseConfig.Instance.ClientType == AppClientType.CloudConsultingRoom)
                        {
                            frm = new FrmCloudConsultingRoomLogin(AppBaseConfig.Instance.ClientType, AppBaseConfig.Instance.AppName, AppBaseConfig.Instance.WebAppName);
                        }
                        else
                        {
                            frm = new FrmLogin(AppBaseConfig.Instance.ClientType, AppBaseConfig.Instance.AppName, AppBaseConfig.Instance.WebAppName, true);
                        }

                        // Each stage gates the next: a cancelled login skips the startup form, and
                        // a cancelled startup form skips the main form, so StartUp returns without
                        // running a message loop.
                        var result = frm.ShowDialog();

                        if (DialogResult.OK == result)
                        {
                            // 显示启动界面
                            FrmStartup fsu = new FrmStartup(AppBaseConfig.Instance.ClientType);
                            if (DialogResult.OK == fsu.ShowDialog())
                            {
                                Application.Run(new FrmMain());
                            }
                        }
                        _broadcastService.UninitTXLiteAV();
                        #endregion
                        break;

                    case FormTypeEnum.Insurance:
                        #region 显示登陆界面
                        var insuranceFrm = new FrmInsuranceLogin(AppBaseConfig.Instance.ClientType, AppBaseConfig.Instance.AppName, AppBaseConfig.Instance.WebAppName);

                        var insuranceResult = insuranceFrm.ShowDialog();

                        if (DialogResult.OK == insuranceResult)
                        {
                            // 显示启动界面
                            FrmStartup fsu = new FrmStartup(AppBaseConfig.Instance.ClientType);
                            if (DialogResult.OK == fsu.ShowDialog())
                            {
                                ///显示相关界面
                                Application.Run(new FrmInsuranceMain());
                            }
                        }
                        #endregion
                        break;
                    // The Tab type has no login dialog here and goes straight to the startup form.
                    case FormTypeEnum.Tab:
                        _broadcastService.InitTXLiteAV();
                        #region 显示相关界面
                        // 显示启动界面
                        FrmStartup tabStartup = new FrmStartup(AppBaseConfig.Instance.ClientType);
                        if (DialogResult.OK == tabStartup.ShowDialog())
                        {
                            Application.Run(new FrmMainTab());
                        }
                        _broadcastService.UninitTXLiteAV();
                        #endregion
                        break;
                    case FormTypeEnum.Browser:
                        #region 显示相关界面
                        // userInfo.json is read from the folder of this assembly; a missing file
                        // gives null, which leads to the settings dialog. Cancelling that dialog
                        // ends the process with exit code 0.
                        AppBaseConfig.Instance.UserInfo = ReadConfig<UserInfoModel>("userInfo.json");
                        if (AppBaseConfig.Instance.UserInfo == null)
                        {
                            // 登陆界面
                            FrmUserSetting frmSetting = new FrmUserSetting();
                            if (DialogResult.OK != frmSetting.ShowDialog())
                            {
                                Environment.Exit(0);
                            }
                        }

                        // 显示启动界面
                        FrmStartup browserStartup = new FrmStartup(AppBaseConfig.Instance.ClientType);
                        if (DialogResult.OK == browserStartup.ShowDialog())
                        {
                            ///显示相关界面
                            Application.Run(new FrmMainBrowser());
                        }
                        #endregion
                        break;
                }
            }
            catch (AccessViolationException ave)
            {
                ApplicationException.Application_CorruptedException(ave, "捕获到访问违规异常");
            }
            catch (BadImageFormatException bfe)
            {
                ApplicationException.Application_CorruptedException(bfe, "程序集加载错误");
            }
            catch (SEHException sehe)
            {
                ApplicationException.Application_CorruptedException(sehe, "结构化异常");
            }
            catch (StackOverflowException soe)
            {
                ApplicationException.Application_CorruptedException(soe, "栈溢出");
            }
            catch (ExecutionEngineException eee)
            {
                ApplicationException.Application_CorruptedException(eee, "执行引擎异常");
            }
            catch (Exception e)
            {
                ApplicationException.Application_FailException(e, "初始化时异常退出");
            }
        }

        /// <summary>
        /// Does nothing until InitAppEventAndBaseInfo has assigned AppEvent.AppExit; after that it
        /// calls AppExit, which calls LoginBusiness.ExitApp.
        /// </summary>
        public static void Exit()
        {
            if (AppEvent.AppExit != null)
                AppEvent.AppExit();
        }
        #region InitCefSetting
        /// <summary>
        /// Builds the global CEF settings and initializes CefSharp once for the process; browsers
        /// can only be created after this runs.
        /// </summary>
        private static void InitCefSettings()
        {
            CefSharp.CefSharpSettings.WcfEnabled = true;
            CefSettings settings = new CefSettings();
            settings.LogSeverity = CefSharp.LogSeverity.Disable;
            settings.AcceptLanguageList = "zh_CN";
            settings.UserAgent = AppBaseConfig.Instance.UserAgent + " " + AppBaseConfig.Instance.Version;

            // Windowless (off-screen) rendering is enabled globally, so browsers created later can
            // render without a native child window.
            settings.WindowlessRenderingEnabled = true;

            #region 设置系统语言
            settings.Locale = "zh-CN";

            #endregion 设置系统语言
            //设置视频画质
            settings.CefCommandLineArgs.Add("enable-media-stream");
            settings.CefCommandLineArgs.Add("use-fake-ui-for-media-stream");
            settings.CefCommandLineArgs.Add("enable-usermedia-screen-capturing");
            settings.CefCommandLineArgs.Add("allow-universal-access-from-files");
            //设置是否开启代理
            settings.CefCommandLineArgs.Add("no-proxy-server");

            //设置设备组合率，适应窗口缩放
            float scalingFactor = AppBaseConfig.Instance.DeviceInfo.ScalingFactor;
            // Damps the OS scaling for the browser: 1.0 stays 1.0, 1.5 becomes 1.5 / (0.9 + 0.4) ≈
            // 1.154, and 2.0 becomes 2.0 / 1.6 = 1.25.
            scalingFactor = scalingFactor / (0.6f * scalingFactor + 0.4f);
            settings.CefCommandLineArgs.Add("force-device-scale-factor", scalingFactor.ToString());
            settings.CefCommandLineArgs.Add("--disable-web-security", "");

            // The Versions folder next to the application is created if absent so that the scheme
            // handler factory below always gets an existing root directory.
            var rootDir = Path.Combine(CommonUtils.GetApplicationDirectory(), "Versions");
            if (!Directory.Exists(rootDir))
            {
                Directory.CreateDirectory(rootDir);
            }
            #region 修改本地页面加载方式
            // Requests on the http scheme go to the folder-backed handler factory rooted at the
            // Versions directory rather than to CEF's default handling.
            settings.RegisterScheme(new CefSharp.CefCustomScheme
            {
                SchemeName = "http",
                SchemeHandlerFactory = new GalvivelFolderSchemeHandlerFactory(rootDir)
            });
            #endregion

            // The dependency check is turned off and no browser-process handler is supplied;
            // Initialize must come before any browser instance is created.
            CefSharp.Cef.Initialize(settings, performDependencyCheck: false, browserProcessHandler: null);

            //Enables High DPI support for CEF
            CefSharp.Cef.EnableHighDPISupport();
        }
        #endregion
        #region LoadDeviceInfoAppId
        /// <summary>
        /// Fills DeviceInfo with local hardware and OS details and restores AppId and WorkId saved
        /// in HKLM by an earlier GenerateAppID run.
        /// </summary>
        private static void LoadDeviceInfoAppId()
        {
            try
            {
                // The IP starts as SystemConst.DefaultIp; InitAppInfoFromApi later replaces it
                // with the address from CommonApi in a background task.
                AppBaseConfig.Instance.DeviceInfo = new DeviceInfo
                {
                    DeviceBrand = CommonUtils.GetVersion(),
                    DeviceVersion = CommonUtils.GetOSVersion(),
                    Mac = CommonUtils.GetMacAddress(),
                    DeviceId = AppBaseConfig.Instance.DeviceId,
                    IP = SystemConst.DefaultIp,
                    SN = CommonUtils.GetDeviceSN()
                };

                var regKeyLocalMachine = Microsoft.Win32.Registry.LocalMachine;
                // The key is opened for writing and created when missing so that GenerateAppID can
                // later store values there. Any failure, such as access denial under HKLM, is
                // swallowed by the empty catch and leaves AppId and WorkId as they were.
                var regKeyRoot = regKeyLocalMachine.OpenSubKey(AppBaseConfig.Instance.RegisterUrl, true);
                if (regKeyRoot == null)//不存在则创建
                {
                    regKeyRoot = regKeyLocalMachine.CreateSubKey(AppBaseConfig.Instance.RegisterUrl);
                }
                // Missing values yield null, and an empty or null WorkId is what later triggers
                // GenerateAppID.
                AppBaseConfig.Instance.AppId = regKeyRoot?.GetValue("AppId")?.ToString();
                AppBaseConfig.Instance.WorkId = regKeyRoot?.GetValue("WorkId")?.ToString();
            }
            catch (Exception)
            {

            }

        }


        #endregion
        #region InitAppEventAndBaseInfo
        /// <summary>
        /// Points the AppEvent callbacks at this class's private handlers and stores a client-info
        /// snapshot for later use.
        /// </summary>
        private static void InitAppEventAndBaseInfo()
        {
            AppEvent.AppLogin = AppLogin;
            AppEvent.AppLogout = LoginOut;
            AppEvent.AppExit = AppExit;
            AppEvent.AppRestart = IsReStart;
            AppEvent.ReSetSecretKey = ReSetSecretKey;
            // The values are copied now, so the ip field holds whatever DeviceInfo.IP is at this
            // point, before the background IP lookup in InitAppInfoFromApi starts; later changes
            // to DeviceInfo.IP do not alter this snapshot.
            UserWebAppUpdateSettingModel appResourceInfo = new UserWebAppUpdateSettingModel
            {
                clientInfo = new UserAppClientInfo
                {
                    version = AppBaseConfig.Instance.Version,
                    ip = AppBaseConfig.Instance.DeviceInfo.IP,
                    appClientID = AppBaseConfig.Instance.AppClientId,
                    companyName = AppBaseConfig.Instance.ComputerName,
                    appID = AppBaseConfig.Instance.AppId,
                    sn = AppBaseConfig.Instance.DeviceInfo.SN,
                    deviceId = AppBaseConfig.Instance.DeviceInfo.DeviceId,
                }
            };
            //将数据存储下来以便后面使用
            AppBaseConfig.Instance.AppResourceInfo = appResourceInfo;
        }
        #endregion

        #region InitAppInfoFromApi
        /// <summary>
        /// Runs the online init steps in order: IM SDK, worker ID, client settings, then encryption
        /// key. Each step after the first runs only while all earlier ones succeeded, so the
        /// returned message is always the first failure's text.
        /// </summary>
        private static (bool success, string errorMsg) InitAppInfoFromApi()
        {
            string initErrorMsg = string.Empty;
            bool isInitSucess = true;
            uint imKey = AppBaseConfig.Instance.SystemConfigs.ImAppKey;
            // A non-zero Code from the IM SDK init counts as failure.
            if (TImSdkService.GetInstance.InitTImSdk(imKey).Code != 0)
            {
                initErrorMsg = "IM初始化失败，请重新启动!";
                isInitSucess = false;
            }
            // Started without waiting, so DeviceInfo.IP is updated at some later moment and the
            // steps below do not depend on it.
            Task.Run(() =>
            {
                string ip = CommonApi.GetClientIP();
                AppBaseConfig.Instance.DeviceInfo.IP = ip;
            });

            // A worker ID read from the registry skips the server request, so only the first
            // online run on a machine calls GenerateAppID.
            if (isInitSucess && string.IsNullOrEmpty(AppBaseConfig.Instance.WorkId))
            {
                var result = GenerateAppID();
                bool isSucess = result.success;
                string errorMsg = result.errorMsg;
                if (isSucess == false)
                {
                    initErrorMsg = string.IsNullOrEmpty(errorMsg) ? "网络异常，获取工作编码失败，请重新启动!" : errorMsg;
                    isInitSucess = false;
                }
            }

            if (isInitSucess)
            {
                var webRes = CommonApi.GetAppClientInfo();
                if (webRes != null && webRes.Success && webRes.InnerData != null)
                {
                    // These flags decide the next step: key generation below runs only when
                    // CommunicationEncryption is true.
                    AppBaseConfig.Instance.CommunicationEncryption = webRes.InnerData.useEncryption;
                    AppBaseConfig.Instance.UseWebsocket = webRes.InnerData.useWebsocket;
                }
                else
                {
                    // A null response or an empty server message falls back to the fixed network
                    // error text.
                    initErrorMsg = string.IsNullOrEmpty(webRes?.Message) ? "网络异常，未获取到APP配置，请重新启动!" : webRes?.Message;
                    isInitSucess = false;
                }
            }

            if (isInitSucess && AppBaseConfig.Instance.CommunicationEncryption)
            {
                var initResult = LoginBusiness.EncriptKeyGen();
                if (initResult.success == false)
                {
                    initErrorMsg = string.IsNullOrEmpty(initResult.errorMsg) ? "网络异常，获取密钥失败，请重新启动!" : initResult.errorMsg;
                    isInitSucess = false;
                }
            }
            return (isInitSucess, initErrorMsg);
        }
        /// <summary>
        /// 生成APPID
        /// </summary>
        private static (bool success, string errorMsg) GenerateAppID()
        {
            try
            {
                // The server assigns a worker ID, and the app ID is the next ID from LidGenerator
                // seeded with that worker ID.
                var result = CommonApi.AssignWorkerId();
                if (result != null && result.Success)
                {
                    string workId = result.InnerData?.ToString();
                    AppBaseConfig.Instance.WorkId = workId;

                    string appId = LidGenerator.GetInstance(workId).NextId();
                    AppBaseConfig.Instance.AppId = appId;
                    // 写注册表
                    var regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(AppBaseConfig.Instance.RegisterUrl, true);
                    // Both values are persisted only if the key opens; LoadDeviceInfoAppId
                    // normally creates it. If it does not open, the IDs exist only in memory and
                    // the next launch requests a new worker ID.
                    if (regKey != null)
                    {
                        regKey.SetValue("AppId", appId);
                        regKey.SetValue("WorkId", workId);
                    }
                    return (true, string.Empty);
                }
                // An empty message here makes InitAppInfoFromApi use its default worker ID error
                // text.
                return (false, result?.Message ?? "");
            }
            catch (Exception)
            {
                return (false, "生成APPID出错，请重新启动！");
            }
        }
        #endregion

        #region 升级
        /// <summary>
        /// Asks the server for update info and, when an update is needed, hands control to the
        /// external upgrader.
        /// </summary>
        private static int ClientUpdate()
        {
            int result = 0;
            var resUpdate = CommonApi.GetAppClientUpdateViewModel();

            if (resUpdate != null && resUpdate.Success && resUpdate.InnerData != null)
            {
                result = 1; //请求成功
                // An update is needed when a forced update's current_inner_version is above the
                // local InnerVersion, or when inner_version is above it. For example, local 10
                // with inner_version 11 gives 2 even without force_update.
                if ((resUpdate.InnerData.force_update && resUpdate.InnerData.current_inner_version > AppBaseConfig.Instance.InnerVersion) || resUpdate.InnerData.inner_version > AppBaseConfig.Instance.InnerVersion)//强制更新，需要更新
                {
                    result = 2; //需要更新
                }
            }

            if (result == 2)
            {
                // The confirm dialog's result is ignored; the update proceeds once it closes.
                var frm = new FrmUpdateConfirm(resUpdate.InnerData?.current_version, resUpdate.InnerData?.remark, AppBaseConfig.Instance.ClientType);
                frm.ShowDialog();

                string updateFilePath = Path.Combine(CommonUtils.GetApplicationDirectory(), "Update", "Galvivel.Windows.Upgrade.exe");
                if (File.Exists(updateFilePath))
                {
                    try
                    {
                        // The upgrader receives client type, client ID, executable name and
                        // gateway URL as four space-separated arguments.
                        Process.Start(new ProcessStartInfo(updateFilePath, string.Format("{0} {1} {2} {3}", AppBaseConfig.Instance.ClientType, AppBaseConfig.Instance.AppClientId, AppBaseConfig.Instance.ExeName, AppBaseConfig.Instance.GatewayUrl))
                        {
                            CreateNoWindow = true,
                            UseShellExecute = false
                        });

                        // Every process whose name matches the entry assembly is killed, the
                        // current one included, so the upgrader can replace the files. If starting
                        // the upgrader throws, the error is swallowed and the method still returns
                        // 2, which ends StartUp.
                        Process[] temp = Process.GetProcessesByName(Assembly.GetEntryAssembly().GetName().Name);
                        //结束进程
                        foreach (Process p in temp)
                        {
                            p.Kill();
                        }
                        Environment.Exit(0);
                    }
                    catch (Exception)
                    { }
                }
                else
                {
                    MessageBoxEx.Show("APP升级文件缺失，请重新安装!", "温馨提示");
                }
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Named after the executable and created with initiallyOwned false, so building it when
        /// the class initializes does not take ownership.
        /// </summary>
        private static Mutex mutex = new Mutex(false, AppBaseConfig.Instance.ExeName);
        /// <summary>
        /// Shared by the Normal and Tab branches of StartUp, which init and uninit the audio/video
        /// engine around the main form.
        /// </summary>
        static BroadcastService _broadcastService = new BroadcastService();
        /// <summary>
        /// Returns the first other process that has the same name and the same full executable path
        /// as this program, or null if there is none.
        /// </summary>
        public static Process RunningInstance(string processName)
        {
            // Replace strips every ".exe" in the name, because GetProcessesByName expects a name
            // without the extension.
            processName = processName.Replace(".exe", "");
            Process currentProcess = Process.GetCurrentProcess();
            Process[] processes = Process.GetProcessesByName(processName);
            var assemblyLocation = Path.GetFullPath(Assembly.GetEntryAssembly().Location);
            foreach (Process process in processes)
            {
                if (process.Id != currentProcess.Id)
                {
                    try
                    {
                        // Reading MainModule can throw Win32Exception for processes this one
                        // cannot inspect; such processes are skipped and treated as not matching.
                        var processLocation = Path.GetFullPath(process.MainModule.FileName);
                        if (string.Equals(assemblyLocation, processLocation, StringComparison.OrdinalIgnoreCase))
                        {
                            return process;
                        }
                    }
                    catch (System.ComponentModel.Win32Exception exc)
                    {
                        int err = exc.NativeErrorCode;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Deserializes a JSON file next to this assembly into T with Newtonsoft; a missing file
        /// returns default(T), which is null for reference types, while malformed JSON throws to
        /// the caller.
        /// </summary>
        public static T ReadConfig<T>(string fileName)
        {
            var path = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), fileName);
            if (File.Exists(path))
            {
                var serializer = new JsonSerializer();
                using (var sr = new StreamReader(path))
                {
                    using (var jsonRead = new JsonTextReader(sr))
                    {
                        return serializer.Deserialize<T>(jsonRead);
                    }
                }
            }

            return default(T);
        }

        /// <summary>
        /// 记录登录结果（登录类型、是否成功、消息）
        /// </summary>
        private static void AppLogin(int loginType, bool isSuccess, string message)
        {
            // Logs at Info on success and Error on failure; the text joins the outcome, the login
            // type number and the caller's message.
            LogHelper.UploadLog(new LogViewModel(isSuccess ? GalvivelLogLevel.Info : GalvivelLogLevel.Error, LogViewModel.ErrorCode_LoginProcessFail, "登录" + (isSuccess ? "成功" : "失败") + "，登录类型：" + loginType + "，" + message, "", "AppLogin"));
        }

        /// <summary>
        /// 退出登录
        /// </summary>
        /// <param name="isShowMessage">是否提示：重新，必须退出后重启</param>
        private static void LoginOut(bool isShowMessage)
        {
            // For the QiXia client type this handler does nothing, so a logout there does not exit
            // the app.
            if (AppBaseConfig.Instance.ClientType != AppClientType.QiXia)
            {
                LoginBusiness.ExitApp();
            }
        }
        private static void IsReStart()
        {
            LoginBusiness.RestartApp();
        }

        private static void AppExit()
        {
            LoginBusiness.ExitApp();
        }

        /// <summary>
        /// Regenerates the encryption key; on failure it asks the user to restart and, on OK,
        /// invokes AppEvent.AppRestart, which InitAppEventAndBaseInfo points at IsReStart.
        /// </summary>
        private static void ReSetSecretKey(bool type)
        {
            var result = LoginBusiness.EncriptKeyGen(false, type);
            if (result.success == false)
            {
                string errorMsg = "系统密钥初始化异常，请退出重新启动!";
                if (MessageBoxEx.Show(errorMsg, "提示", MessageBoxButtons.OK) == DialogResult.OK)
                {
                    AppEvent.AppRestart?.Invoke();
                }
            }
        }

        private static void ExceptionCatchTest()
        {
            byte[] byteList = new byte[int.MaxValue];
        }
    }
}

namespace Galvivel.Windows.ClientBase
{
    /// <summary>
    /// 窗体类型定义
    /// </summary>
    public enum FormTypeEnum
    {
        /// <summary>
        /// Values start at 1, so a zero FormTypeEnum matches no case in StartUp's switch and no
        /// window is shown.
        /// </summary>
        Normal = 1,//普通
        Insurance = 2,//保险类型
        Tab = 3,//标准版本多页签类型
        Browser = 4,//类浏览器
    }
}
