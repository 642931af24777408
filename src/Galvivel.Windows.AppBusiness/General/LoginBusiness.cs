/*
 * Runs the desktop client's start-up and post-login work. It sorts the primary screen into a
 * resolution class and scales fonts, downloads web resource packages and toolbars, checks user and
 * organization data, signs in to the TIM instant-messaging SDK, and reports installs, package
 * versions and user behavior. All methods are static and pass data through AppBaseConfig.Instance,
 * DbService and CommonApi rather than through return values, so later steps read what earlier
 * steps stored: for example DoConfigAfterLogin fills AppResourceInfo and UserInfo, which
 * DoAfterLoginSettings then reports and cleans up against. The configuration methods return a
 * (success, message) pair, while the helpers catch and log their own exceptions. Restart, exit,
 * OSS uploads and session key generation are handled here too.
 */
using ICSharpCode.SharpZipLib.Zip;
using Galvivel.Common.Helper;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.BaseModel.Configs;
using Galvivel.Windows.Common;
using Galvivel.Windows.Common.Helper;
using Galvivel.Windows.Common.Utils;
using Galvivel.Windows.Common.Winform;
using Galvivel.Windows.Models;
using Galvivel.Windows.Models.ApiModels.AppClient;
using Galvivel.Windows.Models.ApiModels.MiddlePlatform;
using Galvivel.Windows.Models.CloudConsultingRoom.Organize;
using Galvivel.Windows.Models.Database;
using Galvivel.Windows.Models.HttpInput.ResourcePackage;
using Galvivel.Windows.Models.Update;
using Galvivel.Windows.NetRequest;
using Galvivel.Windows.Service.Apis;
using Galvivel.Windows.Service.Common;
using Galvivel.Windows.Service.Database;
using Galvivel.Windows.Service.Network;
using Galvivel.Windows.SystemLog;
using Galvivel.Windows.TIMSdk;
using Galvivel.Windows.TIMSdk.TIMEntity;
using Galvivel.Windows.TIMSdk.TIMEnum;
using Galvivel.Windows.WebResourceManage;
using NLog;
using Aliyun.OSS;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Text;

namespace Galvivel.Windows.AppBusiness.General
{
    /// <summary>
    /// The only field is the logger. Everything else lives in AppBaseConfig.Instance, DbService and
    /// the called services, so each method sees whatever earlier calls stored there.
    /// </summary>
    public static class LoginBusiness
    {
        /// <summary>
        /// Class-wide NLog logger. Most catch blocks log only ex.Message to it; failures in
        /// DoConfig and the after-login configs are also uploaded through LogHelper.UploadLog
        /// together with the stack trace.
        /// </summary>
        static NLog.Logger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Stores the primary screen's resolution class and the scaling factor obtained for hwnd
        /// into DeviceInfo. AdjustFontScaling reads that ScalingFactor, so this must run before it.
        /// </summary>
        public static void InintScreenInfoOnLaunch(IntPtr hwnd)
        {
            #region 获取当前主屏分辨率
            var primaryScreenResolution = MonitorHelper.GetResolution();
            // Only the width is checked. Widths up to 1920 are HD, widths above 1920 and below
            // 3440 are Full_HD, and 3440 or more is QHD. For example, 1920 gives HD, 2560 gives
            // Full_HD and 3840 gives QHD.
            if (primaryScreenResolution.Width > 1920 && primaryScreenResolution.Width < 3440)
            {
                AppBaseConfig.Instance.DeviceInfo.ScreenResolution = Galvivel.Windows.BaseModel.ScreenResolutionName.Full_HD;
            }
            else if (primaryScreenResolution.Width >= 3440)
            {
                AppBaseConfig.Instance.DeviceInfo.ScreenResolution = Galvivel.Windows.BaseModel.ScreenResolutionName.QHD;
            }
            else
            {
                AppBaseConfig.Instance.DeviceInfo.ScreenResolution = Galvivel.Windows.BaseModel.ScreenResolutionName.HD;
            }
            #endregion

            #region 设置显示器的缩放比例
            var currentScalingFactor = MonitorHelper.GetScalingFactor(hwnd);
            // Stored unchanged. AdjustFontScaling derives its font multiplier from this value, and
            // a factor of 1 leaves all fonts as they are.
            AppBaseConfig.Instance.DeviceInfo.ScalingFactor = currentScalingFactor;
            #endregion
        }

        /// <summary>
        /// 根据设置的缩放比例调整程序控件的字体大小
        /// </summary>
        /// <param name="control">要调整字体大小的控件</param>
        public static void AdjustFontScaling(Control control)
        {
            var currentScalingFactor = AppBaseConfig.Instance.DeviceInfo.ScalingFactor; // 获取当前显示器的缩放比例
            // The multiplier grows more slowly than the scaling factor. At 1.0 it is
            // 1/(0.6+0.4)=1. At 1.5 it is 1.5/1.3≈1.154, which turns a size-9 font into about
            // 10.4. At 2.0 it is 2/1.6=1.25.
            var adjustedFontScale = currentScalingFactor / (0.6f * currentScalingFactor + 0.4f);// 根据缩放比例调整字体大小
                                                                                               // 检查控件的字体大小是否小于 12像素
            if (control.Font != null && control.Font.Size <= 12)
            {
                // 调整控件的字体大小
                var adjustedFontSize = control.Font.Size * adjustedFontScale;
                // Only fonts of size 12 or less are replaced, and larger fonts are untouched. Each
                // call multiplies the current size, so running this again on the same control tree
                // scales those fonts a second time.
                control.Font = new Font(control.Font.FontFamily, adjustedFontSize);
            }

            // 递归调用该方法，以便调整控件内部子控件的字体大小
            foreach (Control subControl in control.Controls)
            {
                // Recurses depth-first into every child, so one call on a form reaches all nested
                // controls. Whether a child is scaled depends only on that child's own font size.
                AdjustFontScaling(subControl);
            }
        }

        #region tab页切换修改资源包流程
        /// <summary>
        /// 配置数据
        /// </summary>
        /// <returns></returns>
        public static (bool, string) DoConfig(ProtalProductViewModel portalProduct = null)
        {
            string appClientID;
            try
            {
                // The key is the product's appClientCode, or the current ClientType name when no
                // product is passed, which is the workbench case.
                appClientID = portalProduct?.appClientCode ?? AppBaseConfig.Instance.ClientType.ToString();
                // Products whose productType is anything other than "1" are addressed by their id
                // instead. That id goes to the resource and toolbar calls, while the
                // ProductManager lookups below still use appClientCode.
                if (portalProduct != null && portalProduct.productType != "1")
                {
                    appClientID = portalProduct.id;
                }

                // 加载web资源包版本
                if (portalProduct == null)
                {
                    // Workbench case: downloads the package for the client type. A false return
                    // ends the method with the download-failure message before any toolbar is
                    // requested.
                    if (WebResourceManager.GetInstance(CommonApi.RecordOssFileDownloadBehavior).DownloadWebAppVersion(appClientID))
                    {
                        var appResourceInfo = WebResourceManager.GetInstance(CommonApi.RecordOssFileDownloadBehavior).AppResourceInfo;
                        // The package's own clientInfo only contributes its IP. A non-empty value
                        // that differs from SystemConst.DefaultIp replaces DeviceInfo.IP;
                        // otherwise the current device IP is kept.
                        if (!string.IsNullOrEmpty(appResourceInfo?.clientInfo?.ip))
                        {
                            if (appResourceInfo?.clientInfo?.ip != SystemConst.DefaultIp)
                            {
                                AppBaseConfig.Instance.DeviceInfo.IP = appResourceInfo?.clientInfo?.ip ?? AppBaseConfig.Instance.DeviceInfo.IP;
                            }
                        }

                        // clientInfo is then replaced entirely with local values: token, version,
                        // the IP just chosen, and the app and device identifiers. The IP check
                        // above therefore has to run before this assignment.
                        appResourceInfo.clientInfo = new Models.ApiModels.AppClient.UserAppClientInfo
                        {
                            token = AppBaseConfig.Instance.LoginInfo?.token,
                            version = AppBaseConfig.Instance.Version,
                            ip = AppBaseConfig.Instance.DeviceInfo.IP,
                            appClientID = AppBaseConfig.Instance.AppClientId,
                            companyName = AppBaseConfig.Instance.ComputerName,
                            appID = AppBaseConfig.Instance.AppId,
                            sn = AppBaseConfig.Instance.DeviceInfo.SN,
                            deviceId = AppBaseConfig.Instance.DeviceInfo.DeviceId
                        };
                        // The same package object is stored both as the global AppResourceInfo and
                        // on a new PortalProduct named "工作台", which is registered under
                        // appClientID in ProductManager.
                        AppBaseConfig.Instance.AppResourceInfo = appResourceInfo;
                        AppBaseConfig.Instance.ProductManager.Add(appClientID, new PortalProduct("工作台"));
                        (AppBaseConfig.Instance.ProductManager[appClientID] as PortalProduct).AppResourceInfo = appResourceInfo;
                    }
                    else
                    {
                        return (false, "资源包下载失败");
                    }
                }
                else
                {
                    #region 加载产品tab中的web配置
                    // Product case: a null package is not treated as a failure. The method goes on
                    // to the toolbar step and leaves the product's previous AppResourceInfo in
                    // place.
                    var appProduct = WebResourceManager.GetInstance(CommonApi.RecordOssFileDownloadBehavior).DownloadWebAppVersionProduct(appClientID);
                    if (appProduct != null)
                    {
                        // Uses the same IP rule and clientInfo rebuild as the workbench branch.
                        // The package is attached to the ProductManager entry keyed by
                        // appClientCode, not by appClientID.
                        if (!string.IsNullOrEmpty(appProduct?.clientInfo?.ip))
                        {
                            if (appProduct?.clientInfo?.ip != SystemConst.DefaultIp)
                            {
                                AppBaseConfig.Instance.DeviceInfo.IP = appProduct?.clientInfo?.ip ?? AppBaseConfig.Instance.DeviceInfo.IP;
                            }
                        }

                        appProduct.clientInfo = new UserAppClientInfo
                        {
                            token = AppBaseConfig.Instance.LoginInfo?.token,
                            version = AppBaseConfig.Instance.Version,
                            ip = AppBaseConfig.Instance.DeviceInfo.IP,
                            appClientID = AppBaseConfig.Instance.AppClientId,
                            companyName = AppBaseConfig.Instance.ComputerName,
                            appID = AppBaseConfig.Instance.AppId,
                            sn = AppBaseConfig.Instance.DeviceInfo.SN,
                            deviceId = AppBaseConfig.Instance.DeviceInfo.DeviceId
                        };

                        // When the product has a local record in AppProductInfos, its own Version
                        // replaces the portal version in clientInfo, and its AppClientId fills
                        // productClientID.
                        if (AppBaseConfig.Instance.AppProductInfos.ContainsKey(appClientID))
                        {
                            appProduct.clientInfo.version = (AppBaseConfig.Instance.AppProductInfos[appClientID] as AppProductInfo).Version;
                            appProduct.clientInfo.productClientID = (AppBaseConfig.Instance.AppProductInfos[appClientID] as AppProductInfo).AppClientId;
                        }

                        (AppBaseConfig.Instance.ProductManager[portalProduct.appClientCode] as PortalProduct).AppResourceInfo = appProduct;
                    }
                    #endregion
                }

                #region 获取工具栏 非并发
                // The workbench gets the portal toolbar and a product gets
                // GetToolbar(appClientID). The result becomes SiderBarForms on the matching
                // ProductManager entry. A null or unsuccessful result fails the whole
                // configuration.
                var toolbarResult = portalProduct == null ? CommonApi.GetPortalToolbar() : //获取产品列表
                            CommonApi.GetToolbar(appClientID);//获取其它产品列表
                if (toolbarResult != null && toolbarResult.Success)
                {
                    (AppBaseConfig.Instance.ProductManager[portalProduct?.appClientCode ?? AppBaseConfig.Instance.ClientType.ToString()] as PortalProduct).SiderBarForms = toolbarResult.InnerData;
                }
                else
                {
                    return (false, "菜单栏加载失败");
                }
                #endregion

                #region 如果启动类型是门户, 初始化TIM
                if (portalProduct != null && portalProduct.productType == "1")
                {
                    // For portal-type products the key is parsed as an AppClientType. If parsing
                    // fails, appClientType keeps the enum's default value, and that default is
                    // what GetUserInfo receives.
                    Enum.TryParse(appClientID, out AppClientType appClientType);
                    var userInfoResult = CommonApi.GetUserInfo(appClientType);

                    // A failed user-info call is not an error in this method; UserInfo keeps its
                    // previous value.
                    if (userInfoResult != null && userInfoResult.Success)
                    {
                        AppBaseConfig.Instance.UserInfo = userInfoResult.InnerData;
                    }

                    // The TIM login result is not checked, so an IM failure never fails DoConfig.
                    TimLogin();
                }
                #endregion

                // Reached only when every earlier step succeeded, because each failure returns
                // before this point.
                DbService.GetInstance().ClearCache();
            }
            catch (Exception ex)
            {
                // Any exception, including a null package or a failed cast, is uploaded with its
                // stack trace and reduced to one generic retry message, so the specific error
                // never reaches the caller.
                LogHelper.UploadLog(new LogViewModel(GalvivelLogLevel.Error, LogViewModel.ErrorCode_LoginInitializationFail,
                     "初始化出错" + ex.Message + ex.StackTrace, "LoginBusiness.DoConfig", "", ""));
                _logger.Error(ex.Message);
                return (false, "信息加载失败，请重试");
            }

            // Success is reported with an empty message.
            return (true, string.Empty);
        }

        /// <summary>
        /// 产品资源更新(工作台界面触发更新)
        /// </summary>
        public static void GetWebAppVersion(ProtalProductViewModel portalProduct)
        {
            // Uses appClientCode directly whatever the productType is, and changes neither the
            // toolbar nor DeviceInfo.IP, unlike DoConfig.
            var appClientID = portalProduct.appClientCode;
            // A null result leaves the product's current AppResourceInfo untouched.
            var appProduct = WebResourceManager.GetInstance(CommonApi.RecordOssFileDownloadBehavior).DownloadWebAppVersionProduct(appClientID);

            if (appProduct != null)
            {
                // Custom settings from the local database are attached before the package is
                // stored.
                appProduct.customSettings = DbService.GetInstance().QueryCustomSettings();
                //释放资源包中的配置信息
                var clientInfo = new UserAppClientInfo(appClientID, AppBaseConfig.Instance.DeviceId);
                // After construction, appClientID is overwritten with the portal's own
                // AppClientId, whatever the constructor set from the product code.
                clientInfo.appClientID = AppBaseConfig.Instance.AppClientId;
                clientInfo.appID = AppBaseConfig.Instance.AppId;
                // The package IP is read from the old clientInfo before clientInfo is replaced
                // just below; reversing the two steps would lose it.
                clientInfo.ip = appProduct?.clientInfo?.ip;
                clientInfo.companyName = AppBaseConfig.Instance.CompanyName;
                appProduct.clientInfo = clientInfo;

                (AppBaseConfig.Instance.ProductManager[portalProduct.appClientCode] as PortalProduct).AppResourceInfo = appProduct;
            }

        }

        /// <summary>
        /// 产品资源更新(工作台界面触发更新)
        /// </summary>
        public static void GetOnlineWebAppVersion(ProtalProductViewModel portalProduct)
        {
            var appClientID = portalProduct.appClientCode;


            // Same handling as GetWebAppVersion, except that the package comes from the
            // update-settings API instead of WebResourceManager, and nothing changes unless the
            // call succeeds with data.
            var localVersionQueryData = DbService.GetInstance().QueryLocalVersions();
            // Sends the product id and the locally recorded versions. The last argument is true
            // unless appClientCode is listed in noTokenClient.
            var result = CommonApi.GetWebAppUpdateSettingModel(portalProduct.id, localVersionQueryData, !AppBaseConfig.Instance.noTokenClient.Contains(appClientID));
            if (result != null && result.Success && result.InnerData != null)
            {
                var appProduct = result.InnerData;
                appProduct.customSettings = DbService.GetInstance().QueryCustomSettings();
                //释放资源包中的配置信息
                var clientInfo = new UserAppClientInfo(appClientID, AppBaseConfig.Instance.DeviceId);
                clientInfo.appClientID = AppBaseConfig.Instance.AppClientId;
                clientInfo.appID = AppBaseConfig.Instance.AppId;
                clientInfo.ip = appProduct?.clientInfo?.ip;
                clientInfo.companyName = AppBaseConfig.Instance.CompanyName;
                appProduct.clientInfo = clientInfo;

                (AppBaseConfig.Instance.ProductManager[portalProduct.appClientCode] as PortalProduct).AppResourceInfo = appProduct;
            }
        }
        #endregion

        /// <summary>
        /// 登录后再执行的配置
        /// </summary>
        /// <returns></returns>
        public static (bool, string) DoConfigAfterLoginV2()
        {
            // Follows the same sequence as DoConfigAfterLogin with two differences: the
            // organization check covers only the two doctor client types, and ProductList is not
            // loaded.
            try
            {
                // 加载web资源包版本
                if (WebResourceManager.GetInstance(CommonApi.RecordOssFileDownloadBehavior).DownloadWebAppVersion(AppBaseConfig.Instance.ClientType.ToString()))
                {
                    // The package is fetched by ClientType alone and stored only as the global
                    // AppResourceInfo. Unlike DoConfig, nothing is registered in ProductManager.
                    var appResourceInfo = WebResourceManager.GetInstance(CommonApi.RecordOssFileDownloadBehavior).AppResourceInfo;
                    if (!string.IsNullOrEmpty(appResourceInfo?.clientInfo?.ip))
                    {
                        if (appResourceInfo?.clientInfo?.ip != SystemConst.DefaultIp)
                        {
                            AppBaseConfig.Instance.DeviceInfo.IP = appResourceInfo?.clientInfo?.ip ?? AppBaseConfig.Instance.DeviceInfo.IP;
                        }
                    }

                    appResourceInfo.clientInfo = new Models.ApiModels.AppClient.UserAppClientInfo
                    {
                        token = AppBaseConfig.Instance.LoginInfo?.token,
                        version = AppBaseConfig.Instance.Version,
                        ip = AppBaseConfig.Instance.DeviceInfo.IP,
                        appClientID = AppBaseConfig.Instance.AppClientId,
                        companyName = AppBaseConfig.Instance.ComputerName,
                        appID = AppBaseConfig.Instance.AppId,
                        sn = AppBaseConfig.Instance.DeviceInfo.SN,
                        deviceId = AppBaseConfig.Instance.DeviceInfo.DeviceId
                    };

                    AppBaseConfig.Instance.AppResourceInfo = appResourceInfo;
                }
                else
                {
                    return (false, "资源包下载失败");
                }

                #region 非独立客户端获取用户信息、工具栏及第三方模块配置
                // FrameKit, PrintingService and the client type with value 1000008 skip user info,
                // toolbar and third-party setup. Every other type must pass all three steps, or
                // the method returns early with that step's message.
                if (AppBaseConfig.Instance.ClientType != AppClientType.FrameKit && AppBaseConfig.Instance.ClientType != AppClientType.PrintingService && (int)AppBaseConfig.Instance.ClientType != 1000008)
                {
                    //获取用户信息
                    var userInfoResult = CommonApi.GetUserInfo(AppBaseConfig.Instance.ClientType);
                    if (userInfoResult != null && userInfoResult.Success)
                    {
                        AppBaseConfig.Instance.UserInfo = userInfoResult.InnerData;
                    }
                    else
                    {
                        return (false, "获取用户信息失败");
                    }

                    //获取工具栏
                    var portalToolbar = string.Empty;
                    // Only the client type with value 1000002 passes "1" as the second toolbar
                    // argument; all others pass an empty string.
                    if ((int)AppBaseConfig.Instance.ClientType == 1000002)
                    {
                        portalToolbar = "1";//请求port1工具栏
                    }
                    var toolbarResult = CommonApi.GetToolbar(AppBaseConfig.Instance.ClientType.ToString(), portalToolbar);
                    if (toolbarResult != null && toolbarResult.Success)
                    {
                        AppBaseConfig.Instance.SiderBarForms = toolbarResult.InnerData;
                    }
                    else
                    {
                        return (false, "菜单栏加载失败");
                    }

                    //获取第三方模块配置
                    var thirdModulePurviewResult = CommonApi.QueryThirdModulePurview();
                    // Success must be exactly true, so a null result counts as failure.
                    // ThirdPartyLogin's return value is ignored, so a declined IM retry does not
                    // fail configuration.
                    if (thirdModulePurviewResult?.Success != true)
                    {
                        return (false, "加载第三方模块出错");
                    }
                    else
                    {
                        ThirdPartyLogin(thirdModulePurviewResult?.InnerData);
                    }
                }
                #endregion

                #region 医生端校验当前登录人机构信息
                if (AppBaseConfig.Instance.ClientType == AppClientType.DoctorV2 || AppBaseConfig.Instance.ClientType == AppClientType.Doctor)
                {
                    var currHumanOrganizationsResult = CommonApi.QueryDoctorOrganize();

                    // Doctor clients need a successful result with at least one organization. The
                    // server's message is returned when it has one, otherwise a fixed text.
                    if (currHumanOrganizationsResult == null || !currHumanOrganizationsResult.Success || currHumanOrganizationsResult.InnerData.Count == 0)
                    {
                        var message = string.IsNullOrEmpty(currHumanOrganizationsResult?.Message) ? "当前登录人机构信息获取失败" : currHumanOrganizationsResult.Message;
                        return (false, message);
                    }

                    var yiGuanJiaUserInfoResult = CommonApi.QueryYgjCurrentLoginHumanInfoByToken();
                    // A second check requires the logged-in staff record to carry a non-empty
                    // staffCaOrganizeId; an unsuccessful call fails the same way.
                    if (yiGuanJiaUserInfoResult.Success)
                    {
                        if (string.IsNullOrEmpty(yiGuanJiaUserInfoResult.InnerData.staffCaOrganizeId))
                        {
                            return (false, "当前登录人机构信息获取失败");
                        }
                    }
                    else
                    {
                        return (false, "当前登录人机构信息获取失败");
                    }
                }
                #endregion

                // The cache is cleared only after every check has passed.
                DbService.GetInstance().ClearCache();
            }
            catch (Exception ex)
            {
                LogHelper.UploadLog(new LogViewModel(GalvivelLogLevel.Error, LogViewModel.ErrorCode_LoginInitializationFail, "登录后初始化出错" + ex.Message + ex.StackTrace, "LoginBusiness.DoConfigAfterLogin", "", ""));
                _logger.Error(ex.Message);
                return (false, "信息加载失败，请重试");
            }

            return (true, string.Empty);
        }


        /// <summary>
        /// 登录后再执行的配置
        /// </summary>
        /// <returns></returns>
        public static (bool, string) DoConfigAfterLogin()
        {

            // Runs after login. It loads the package for ClientType, then user info, toolbar and
            // third-party modules, then the organization check. It ends with a cache clear and the
            // local product list, stopping at the first failure.
            try
            {
                // 加载web资源包版本
                if (WebResourceManager.GetInstance(CommonApi.RecordOssFileDownloadBehavior).DownloadWebAppVersion(AppBaseConfig.Instance.ClientType.ToString()))
                {
                    var appResourceInfo = WebResourceManager.GetInstance(CommonApi.RecordOssFileDownloadBehavior).AppResourceInfo;
                    if (!string.IsNullOrEmpty(appResourceInfo?.clientInfo?.ip))
                    {
                        if (appResourceInfo?.clientInfo?.ip != SystemConst.DefaultIp)
                        {
                            AppBaseConfig.Instance.DeviceInfo.IP = appResourceInfo?.clientInfo?.ip ?? AppBaseConfig.Instance.DeviceInfo.IP;
                        }
                    }

                    appResourceInfo.clientInfo = new Models.ApiModels.AppClient.UserAppClientInfo
                    {
                        token = AppBaseConfig.Instance.LoginInfo?.token,
                        version = AppBaseConfig.Instance.Version,
                        ip = AppBaseConfig.Instance.DeviceInfo.IP,
                        appClientID = AppBaseConfig.Instance.AppClientId,
                        companyName = AppBaseConfig.Instance.ComputerName,
                        appID = AppBaseConfig.Instance.AppId,
                        sn = AppBaseConfig.Instance.DeviceInfo.SN,
                        deviceId = AppBaseConfig.Instance.DeviceInfo.DeviceId
                    };

                    AppBaseConfig.Instance.AppResourceInfo = appResourceInfo;
                }
                else
                {
                    return (false, "资源包下载失败");
                }

                #region 非独立客户端获取用户信息、工具栏及第三方模块配置
                if (AppBaseConfig.Instance.ClientType != AppClientType.FrameKit && AppBaseConfig.Instance.ClientType != AppClientType.PrintingService && (int)AppBaseConfig.Instance.ClientType != 1000008)
                {
                    //获取用户信息
                    var userInfoResult = CommonApi.GetUserInfo(AppBaseConfig.Instance.ClientType);
                    if (userInfoResult != null && userInfoResult.Success)
                    {
                        AppBaseConfig.Instance.UserInfo = userInfoResult.InnerData;
                    }
                    else
                    {
                        return (false, "获取用户信息失败");
                    }

                    //获取工具栏
                    var portalToolbar = string.Empty;
                    if ((int)AppBaseConfig.Instance.ClientType == 1000002)
                    {
                        portalToolbar = "1";//请求port1工具栏
                    }
                    var toolbarResult = CommonApi.GetToolbar(AppBaseConfig.Instance.ClientType.ToString(), portalToolbar);
                    if (toolbarResult != null && toolbarResult.Success)
                    {
                        AppBaseConfig.Instance.SiderBarForms = toolbarResult.InnerData;
                    }
                    else
                    {
                        return (false, "菜单栏加载失败");
                    }

                    //获取第三方模块配置
                    var thirdModulePurviewResult = CommonApi.QueryThirdModulePurview();
                    if (thirdModulePurviewResult?.Success != true)
                    {
                        return (false, "加载第三方模块出错");
                    }
                    else
                    {
                        ThirdPartyLogin(thirdModulePurviewResult?.InnerData);
                    }
                }
                #endregion

                #region 医生端校验当前登录人机构信息
                // Four client types must pass the organization check here, two more than in the V2
                // variant.
                if (AppBaseConfig.Instance.ClientType == AppClientType.DoctorV2 || AppBaseConfig.Instance.ClientType == AppClientType.Doctor || AppBaseConfig.Instance.ClientType == AppClientType.CloudConsultingRoom || AppBaseConfig.Instance.ClientType == AppClientType.CZbrowser) // 云诊室主窗体显示当前机构；云数据库节点按当前机构初始化
                {
                    var currHumanOrganizationsResult = CommonApi.QueryDoctorOrganize();

                    if (currHumanOrganizationsResult == null || !currHumanOrganizationsResult.Success || currHumanOrganizationsResult.InnerData.Count == 0)
                    {
                        var message = string.IsNullOrEmpty(currHumanOrganizationsResult?.Message) ? "当前登录人机构信息获取失败" : currHumanOrganizationsResult.Message;
                        return (false, message);
                    }

                    var yiGuanJiaUserInfoResult = CommonApi.QueryYgjCurrentLoginHumanInfoByToken();
                    if (yiGuanJiaUserInfoResult.Success)
                    {
                        if (string.IsNullOrEmpty(yiGuanJiaUserInfoResult.InnerData.staffCaOrganizeId))
                        {
                            return (false, "当前登录人机构信息获取失败");
                        }
                    }
                    else
                    {
                        return (false, "当前登录人机构信息获取失败");
                    }
                }
                #endregion

                DbService.GetInstance().ClearCache();
                // ProductList is loaded only in this variant, and only after all checks have
                // passed.
                AppBaseConfig.Instance.ProductList = DbService.GetInstance().GetLocalProducts(); // 本机已安装的产品（installProduct 存入本地库）
            }
            catch (Exception ex)
            {
                LogHelper.UploadLog(new LogViewModel(GalvivelLogLevel.Error, LogViewModel.ErrorCode_LoginInitializationFail, "登录后初始化出错" + ex.Message + ex.StackTrace, "LoginBusiness.DoConfigAfterLogin", "", ""));
                _logger.Error(ex.Message);
                return (false, "信息加载失败，请重试");
            }

            return (true, string.Empty);
        }


        /// <summary>
        /// 第三方登录
        /// </summary>
        /// <returns></returns>
        public static bool ThirdPartyLogin(List<ThirdModulePurviewModel> result)
        {
            // Returns true when TIM is disabled or login eventually succeeds. It returns false
            // only when the user declines a retry.
            bool timLoginResult = true;

            //IM登录
            if (CheckThirdPartyEnable(result, "TIM"))
            {
                // Retries on the calling thread and blocks on a modal Yes/No box after each
                // failure. Any answer other than Yes stops the loop.
                while (!TimLogin())
                {
                    if (MessageBoxEx.Show("IM登录失败，是否重新登录？", "提示", MessageBoxButtons.YesNo) != DialogResult.Yes)
                    {
                        timLoginResult = false;
                        break;
                    }
                }
            }
            return timLoginResult;
        }

        private static bool CheckThirdPartyEnable(List<ThirdModulePurviewModel> datas, string module)
        {
            // A module missing from the list counts as enabled, so an empty list enables TIM. Only
            // an entry with enable set to false turns it off.
            var result = true;
            // Matching on code is exact and case-sensitive, and the first matching entry decides.
            var data = datas.FirstOrDefault(e => e.code == module.ToString());

            if (data != null)
            {
                result = data.enable;
            }
            return result;
        }

        /// <summary>
        /// IM登录
        /// </summary>
        /// <returns></returns>
        public static bool TimLogin()
        {
            bool result = false;

            try
            {

                // The user signature is cached in SystemConfigs.TimUserSig and requested only
                // while it is null. Once it is set, later logins and SendKickOffMessage reuse it.
                if (AppBaseConfig.Instance.SystemConfigs.TimUserSig == null)
                {
                    var userSigResult = CommonApi.GetTimUserSig();
                    if (userSigResult != null && userSigResult.Success)
                    {
                        AppBaseConfig.Instance.SystemConfigs.TimUserSig = userSigResult.InnerData?.MapTo<UserSigViewModel, TimUserSigModel>();
                    }
                }
                var userSig = AppBaseConfig.Instance.SystemConfigs.TimUserSig;


                // If no signature could be obtained, the SDK is not called and false is returned.
                if (userSig != null)
                {
                    DoTIMResult timResult = TImSdkService.GetInstance.Login(userSig.userId, userSig.userSig);
                    // Only a non-null result with Code 0 counts as a successful login.
                    if (timResult != null && timResult.Code == 0)
                    {
                        #region 写入挤掉顶下线消息
                        // For the client type with value 1000002, a successful login is followed
                        // by a kick-off message to the same account.
                        if ((int)AppBaseConfig.Instance.ClientType == 1000002)
                        {
                            SendKickOffMessage();
                        }
                        #endregion

                        result = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and reported as a failed login, which makes the retry
                // loops ask the user again.
                _logger.Error(ex.Message);
                _logger.Error(ex.StackTrace);
            }
            return result;
        }

        public static bool SendKickOffMessage()
        {
            // Requires SystemConfigs.TimUserSig to be set, as TimLogin does; otherwise the send
            // throws and the error is only logged.
            bool result = false;
            try
            {
                var imData = new Dictionary<string, string>
                {
                    { "appId",AppBaseConfig.Instance.AppId },
                    { "group","YunWenZhen"}
                };

                // The payload is a JSON object with two keys: appId (the current AppId) and group.
                var imContent = ConvertUtil.SerializeObject(imData);
                var command = new TimAsyncCommand();

                command.Id = CommonService.CreateNewTimCommandId();
                // Sn is "pc" followed by a new GUID written as 32 hex digits without hyphens,
                // which gives each command a distinct serial.
                command.Sn = string.Format("pc{0:n}", Guid.NewGuid());
                command.Command = "imKickoffSelf";
                var option = "YUNWENZHEN.IM_KICKOFF_SELF";

                // c2c单聊发送，自己账号向自己账号发送消息
                TImSdkService.GetInstance.TIMMsgSendCustomMsg(AppBaseConfig.Instance.SystemConfigs.TimUserSig.userId, TIMConvType.kTIMConv_C2C, imContent, option, command, false);
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message);
                _logger.Error(ex.StackTrace);
            }
            return result;
        }

        /// <summary>
        /// 重连
        /// </summary>
        /// <returns></returns>
        public static bool TimRelogin()
        {
            // Does nothing once TimLoginSuccess is true. Otherwise the SDK login status decides
            // whether to retry or just to record success.
            bool result = true;
            try
            {
                // 增加是否在登录成功页面内网络连接中断重连
                if (AppBaseConfig.Instance.TimLoginSuccess != true)
                {
                    // A status above 1 triggers the same ask-to-retry loop used by
                    // ThirdPartyLogin. Any other status only sets TimLoginSuccess.
                    if (NativeTIm.TIMGetLoginStatus() > 1)
                    {
                        while (!TimLogin())
                        {
                            if (MessageBoxEx.Show("IM登录失败，是否重新登录？", "提示", MessageBoxButtons.YesNo) != DialogResult.Yes)
                            {
                                result = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Once this flag is true, later calls skip the status check entirely.
                        AppBaseConfig.Instance.TimLoginSuccess = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the stack trace is logged. The method returns true unless the user declined
                // a retry.
                _logger.Error(ex.StackTrace);
            }
            return result;
        }

        /// <summary>
        /// 登录后再执行的机构直登独有配置
        /// </summary>
        /// <returns></returns>
        public static (bool, string) DoOrganizationConfigAfterLogin()
        {
            // Does no work and returns success with an empty message.
            return (true, string.Empty);
        }

        /// <summary>
        /// 登录后操作
        /// </summary>
        /// <returns></returns>
        public static void DoAfterLoginSettings()
        {
            //非离线模式
            if (!AppBaseConfig.Instance.OfflineLogin)
            {
                //上传客户端资源版本号
                UploadAppClient();

                //删除之前的缓存资源包
                DeleteHistoryH5Source();

                // Network-dependent steps run only outside offline login. DeleteHistoryH5Source
                // uses the AppResourceInfo set during after-login configuration to decide which
                // version folders to keep.
                UploadUserBehavior();
            }

            // Prefers LoginInfo.id and falls back to UserInfo.id when it is empty. Nothing is
            // written when both are empty.
            string loginId = string.IsNullOrEmpty(AppBaseConfig.Instance.LoginInfo?.id) ? AppBaseConfig.Instance.UserInfo?.id : AppBaseConfig.Instance.LoginInfo.id;
            if (!string.IsNullOrEmpty(loginId))
            {
                CommonUtils.WriteCurrentLoginUser(loginId);
            }

            // Update files are moved in offline mode too. The push-settings query below is skipped
            // for FrameKit, WebMessageCenter, PrintingService and the type with value 1000008.
            CopyUpdateProgramFiles();

            // 非消息组件才启动推送服务
            if (AppBaseConfig.Instance.ClientType != AppClientType.FrameKit && AppBaseConfig.Instance.ClientType != AppClientType.WebMessageCenter && AppBaseConfig.Instance.ClientType != AppClientType.PrintingService && (int)AppBaseConfig.Instance.ClientType != 1000008)
            {
                //查询高级推送配置
                StartAdvancedMesage();
            }
        }

        private static void StartAdvancedMesage()
        {
            //高级推送
            var responseResult = CommonApi.QueryAppMessageTypeSettingAndChannel();
            // The settings are stored only when the response carries a non-empty channel list;
            // otherwise AdvancedMessageSettings keeps whatever it held before.
            if (responseResult != null && responseResult.Success && responseResult.InnerData != null)
            {
                List<string> channelResult = responseResult.InnerData.channelList;
                if (channelResult != null && channelResult.Count > 0)
                {
                    AppBaseConfig.Instance.AdvancedMessageSettings = responseResult.InnerData;
                }
            }
        }

        /// <summary>
        /// 客户端启动后更新程序文件
        /// </summary>
        public static void CopyUpdateProgramFiles()
        {
            try
            {
                // Moves files from Download\Update into Update under the application directory and
                // overwrites same-named targets. Nothing happens unless both folders exist, and
                // only top-level files move.
                string downloadPath = Path.Combine(CommonUtils.GetApplicationDirectory(), "Download", "Update");
                string updatePath = Path.Combine(CommonUtils.GetApplicationDirectory(), "Update");

                var downloadDir = new DirectoryInfo(downloadPath);
                var updateDir = new DirectoryInfo(updatePath);
                if (downloadDir.Exists && updateDir.Exists)
                {
                    foreach (var file in downloadDir.GetFiles())
                    {
                        string targetPath = Path.Combine(updatePath, file.Name);
                        File.Copy(file.FullName, targetPath, true);
                        // Each source file is deleted only after its copy succeeds. An exception
                        // stops the loop and leaves the remaining downloads for a later call.
                        file.Delete();
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message);
            }
        }

        /// <summary>
        /// 删除之前的H5资源源文件
        /// </summary>
        private static void DeleteHistoryH5Source()
        {
            //查询本地H5资源
            if (AppBaseConfig.Instance.AppResourceInfo != null)
            {
                // Only a UserWebAppUpdateSettingModel package is inspected; any other package type
                // goes straight to the zip cleanup.
                var webResourceInfo = (AppBaseConfig.Instance.AppResourceInfo as UserWebAppUpdateSettingModel);
                if (webResourceInfo != null && webResourceInfo.webApps != null)
                {
                    // One try block wraps the whole loop, so a failure on one package skips all
                    // the packages after it.
                    try
                    {
                        foreach (var res in webResourceInfo.webApps)
                        {
                            if (!string.IsNullOrEmpty(res.localFilePath))
                            {
                                DirectoryInfo resPath = new DirectoryInfo(res.localFilePath);
                                // For software_type "2", every subfolder of localFilePath not
                                // named exactly after the current version is deleted recursively.
                                // For example, with version 1.0.3 the folders 1.0.2 and 1.0.3
                                // leave only 1.0.3.
                                if (resPath.Exists && res.software_type == "2")
                                {
                                    foreach (var d in resPath.GetDirectories())
                                    {
                                        if (d.Name != res.version)
                                        {
                                            Directory.Delete(d.FullName, true);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        _logger.Error(ex.Message);
                    }
                }
            }

            DateTime currentDate = DateTime.Now;
            // Cleans only files inside subfolders of Versions\Zip; files placed directly in Zip
            // are not examined.
            var resZipPath = new DirectoryInfo(Path.Combine(CommonUtils.GetApplicationDirectory(), "Versions", "Zip"));
            if (resZipPath.Exists)
            {
                foreach (var dir in resZipPath.GetDirectories())
                {
                    foreach (var file in dir.GetFiles())
                    {
                        try
                        {
                            // A file is deleted when its creation time is more than 24 hours old.
                            // The per-file try lets one locked file fail without stopping the
                            // rest.
                            if ((currentDate - file.CreationTime).TotalDays > 1)
                            {
                                File.Delete(file.FullName);
                            }
                        }
                        catch (Exception ex)
                        {
                            _logger.Error(ex.Message);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 上传客户端资源版本号
        /// </summary>
        private static void UploadAppClient()
        {
            // The install record and the version upload sit in separate try blocks, so a failure
            // in the first still lets versions be reported. The token flag is true unless
            // ClientType is listed in noTokenClient.
            try
            {
                //安装、启动记录
                CommonApi.UpdateClientInstall(null, !AppBaseConfig.Instance.noTokenClient.Contains(AppBaseConfig.Instance.ClientType.ToString()));
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message);
            }

            try
            {
                //客户端资源包版本
                var versions = new List<ClientWebAppVersion>();


                //判断当前是否存在资源包配置
                if (AppBaseConfig.Instance.AppResourceInfo != null)
                {
                    var webResourceInfo = (AppBaseConfig.Instance.AppResourceInfo as UserWebAppUpdateSettingModel);
                    if (webResourceInfo?.webApps != null)
                    {
                        foreach (var res in webResourceInfo.webApps)
                        {
                            // Packages missing software_id or version_id are left out of the
                            // report.
                            if (!string.IsNullOrEmpty(res.software_id) && !string.IsNullOrEmpty(res.version_id))
                            {
                                versions.Add(new ClientWebAppVersion { software_id = res.software_id, current_version_id = res.version_id });
                            }
                        }

                        // noTokenClient types report the versions with the app id and the user's
                        // organization id and name, both of which may be null. All other types use
                        // UpdateClientVersion.
                        if (AppBaseConfig.Instance.noTokenClient.Contains(AppBaseConfig.Instance.ClientType.ToString()))
                        {
                            CommonApi.SaveOrganizationH5UpdateInfo(new ClientWebAppInfo { app_id = AppBaseConfig.Instance.AppId, versions = versions, org_info_id = AppBaseConfig.Instance.UserInfo?.id, org_info_name = AppBaseConfig.Instance.UserInfo?.name });
                        }
                        else
                        {
                            CommonApi.UpdateClientVersion(versions);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message);
            }
        }

        /// <summary>
        /// Does nothing unless the product code is in AppProductInfos. It then records an install
        /// marked isFromPortalApp 1 with both the product's and the portal's version and client id,
        /// and reports the versions of the product's package.
        /// </summary>
        public static void UploadAppClient(ProtalProductViewModel product)
        {
            var productKey = product.appClientCode;
            if (AppBaseConfig.Instance.AppProductInfos.ContainsKey(productKey))
            {
                var appProduct = AppBaseConfig.Instance.AppProductInfos[productKey] as AppProductInfo;
                // deviceId is the MD5 string of the MAC address from EncriptUtil, and deviceBrand
                // carries CommonUtils.GetVersion().
                var installInput = new ClientInstallInput
                {
                    deviceBrand = CommonUtils.GetVersion(),
                    appClientId = appProduct.AppClientId,
                    appVersion = appProduct.Version,
                    deviceId = EncriptUtil.GetMD5String(CommonUtils.GetMacAddress()),
                    appType = productKey,
                    isFromPortalApp = 1,
                    portalAppVersion = AppBaseConfig.Instance.Version,
                    portalAppClientId = AppBaseConfig.Instance.AppClientId
                };
                // Here the token flag follows the portal's ClientType, while the reporting branch
                // below is chosen by the product code.
                CommonApi.UpdateClientInstall(installInput, !AppBaseConfig.Instance.noTokenClient.Contains(AppBaseConfig.Instance.ClientType.ToString()));

                //客户端资源包版本
                var versions = new List<ClientWebAppVersion>();

                //判断当前是否存在资源包配置
                var webResourceInfo = ((AppBaseConfig.Instance.ProductManager[installInput.appType] as PortalProduct)).AppResourceInfo;

                // Version reporting is skipped when the product has no stored package. This method
                // has no try block, so exceptions reach the caller.
                if (webResourceInfo != null)
                {
                    foreach (var res in webResourceInfo.webApps)
                    {
                        if (!string.IsNullOrEmpty(res.software_id) && !string.IsNullOrEmpty(res.version_id))
                        {
                            versions.Add(new ClientWebAppVersion { software_id = res.software_id, current_version_id = res.version_id });
                        }
                    }

                    // The product code, not the portal type, decides between the organization
                    // reporting path and the token reporting path.
                    if (AppBaseConfig.Instance.noTokenClient.Contains(productKey))
                    {
                        CommonApi.SaveOrganizationH5UpdateInfo(new ClientWebAppInfo { app_id = productKey, versions = versions, org_info_id = AppBaseConfig.Instance.UserInfo.id, org_info_name = AppBaseConfig.Instance.UserInfo.name });
                    }
                    else
                    {
                        CommonApi.UpdateClientVersion(versions);
                    }
                }
            }
        }


        /// <summary>
        ///另存为
        /// </summary>
        /// <param name="url"></param>
        public static void OnSaveFile(Form form, string url, bool fromUrl)
        {
            try
            {
                // All dialog work runs synchronously on the form's UI thread through Invoke, and a
                // null form means nothing happens. Exceptions thrown inside, including download
                // errors, are rethrown by Invoke and only traced.
                form?.Invoke(new Action(() =>
                {
                    SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                    saveFileDialog1.Title = "请选择保存文件路径";
                    saveFileDialog1.Filter = "png图片(*.png)|*.png|jpg图片(*.jpg)|*.jpg|所有文件(*.*)|*.*";
                    //文件已存在时是否提示覆盖
                    saveFileDialog1.OverwritePrompt = true;
                    //对话框是否恢复之前的目录
                    saveFileDialog1.RestoreDirectory = true;
                    // The filter only suggests extensions; the file name the user picks is used as
                    // given.
                    if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                    {
                        if (fromUrl)
                        {
                            PictureBox bitMap = new PictureBox();
                            // When fromUrl is true, url is fetched with WebRequest, decoded as an
                            // image and saved to the chosen path. The PictureBox only holds the
                            // Image.
                            bitMap.Image = Image.FromStream(System.Net.WebRequest.Create(url).GetResponse().GetResponseStream());
                            string file_name = saveFileDialog1.FileName;
                            bitMap.Image.Save(file_name);
                        }
                        else
                        {
                            // Otherwise url is a local file path, copied to the chosen file with
                            // overwrite.
                            File.Copy(url, saveFileDialog1.FileName, true);
                        }
                    }
                }));
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// 客户端用户行为
        /// </summary>
        public static void UploadUserBehavior()
        {
            //gc 上传文件
            UploadBehaviorReport();
        }


        #region 记录客户端操作信息
        /// <summary>
        /// 记录用户操作信息，满10条后存储到本地数据库
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="operation"></param>
        /// <param name="points"></param>
        private static void SaveBehavior(string sender, string operation, List<Point> points)
        {
            // Any exception, including a failed database save, is swallowed without logging.
            try
            {
                var behavior = new AppBehaviorInput
                {
                    operation = operation
                };

                if (points != null)
                {
                    foreach (Point p in points)
                    {
                        // Each point is stored as "x,y"; for example (120,45) becomes "120,45".
                        behavior.points.Add(string.Format("{0},{1}", p.X, p.Y));
                    }
                }

                // The buffer is AppBaseConfig.Instance.ReportBehaviors. While it holds fewer than
                // 10 entries, the new behavior is appended. Once 10 are held, they are written
                // with SaveAppBehaviors and the buffer is cleared.
                if (AppBaseConfig.Instance.ReportBehaviors.Count < 10)
                {
                    AppBaseConfig.Instance.ReportBehaviors.Add(behavior);
                }
                else
                {
                    DbService.GetInstance().SaveAppBehaviors(AppBaseConfig.Instance.ReportBehaviors);
                    AppBaseConfig.Instance.ReportBehaviors.Clear();
                }
            }
            catch (Exception)
            {
            }
        }

        public static void UploadAPPBehavior(object sender)
        {
            try
            {
                System.Drawing.Point p = System.Windows.Forms.Control.MousePosition;
                // sender must be a Control. Anything else makes the cast throw, which is logged at
                // Info level.
                System.Windows.Forms.Control c = (System.Windows.Forms.Control)sender;
                // The mouse position is in screen coordinates, and PointToClient makes it relative
                // to the clicked control. For example, a cursor at (500,300) over a control whose
                // client area starts at screen (400,200) gives (100,100).
                System.Drawing.Point containerPoint = c.PointToClient(p);
                List<Point> points = new List<Point>();
                points.Add(containerPoint);
                SaveBehavior(c.Name, "click", points);
            }
            catch (Exception ex)
            {
                _logger.Info(ex.Message);
            }
        }

        /// <summary>
        /// 客户端用户数据上传
        /// </summary>
        private static void UploadBehaviorReport()
        {
            try
            {
                DateTime nowTime = DateTime.Now;
                nowTime = nowTime.AddDays(-1);
                // Reports yesterday's data. The date one day back is formatted yyyyMMdd and read
                // as an eight-digit integer, which keys all four queries, the file names and the
                // later deletes.
                int dataTime = Convert.ToInt32(nowTime.ToString("yyyyMMdd"));
                var behaviors = DbService.GetInstance().QueryUserBehavior(dataTime);
                var h5Behaviors = DbService.GetInstance().QueryH5Behavior(dataTime);
                var shorVideos = DbService.GetInstance().QueryShortVideos(dataTime);
                var apiRequestBehaviors = DbService.GetInstance().QueryApiRequstBehavors(dataTime);
                // Nothing is written or uploaded unless at least one of the four sets has rows;
                // null sets count as empty.
                if (behaviors?.Count > 0 || h5Behaviors?.Count > 0 || shorVideos?.Count > 0 || apiRequestBehaviors?.Count > 0)
                {
                    var reportData = ConvertUtil.SerializeObject(new BehaviorReportViewModel
                    {
                        appBehaviors = behaviors,
                        h5Behaviors = h5Behaviors,
                        shortVideos = shorVideos,
                        apiRequestBehaviors = apiRequestBehaviors,
                        width = Screen.PrimaryScreen.Bounds.Width,
                        height = Screen.PrimaryScreen.Bounds.Height,
                        deviceId = AppBaseConfig.Instance.DeviceId,
                        appType = AppBaseConfig.Instance.ClientType.ToString(),
                        appVersion = AppBaseConfig.Instance.Version,
                        appId = AppBaseConfig.Instance.AppId
                    });

                    var dir = new DirectoryInfo(Path.Combine(CommonUtils.GetApplicationDirectory(), "Temp"));
                    if (!dir.Exists)
                    {
                        Directory.CreateDirectory(dir.FullName);
                    }

                    // Every existing file in Temp is deleted first, so only this report's files
                    // remain there.
                    foreach (var file in dir.GetFiles())
                    {
                        file.Delete();
                    }

                    // The file name puts the user id, or caId when id is empty, between the date
                    // and the device id.
                    var sn = string.IsNullOrEmpty(AppBaseConfig.Instance.UserInfo?.id) ? AppBaseConfig.Instance.UserInfo?.caId : AppBaseConfig.Instance.UserInfo?.id;
                    string tempFile = Path.Combine(dir.FullName, string.Format("{0}_{1}_{2}.txt", dataTime, sn, AppBaseConfig.Instance.DeviceId));
                    string zipFile = Path.Combine(dir.FullName, string.Format("{0}_{1}_{2}.zip", dataTime, sn, AppBaseConfig.Instance.DeviceId));
                    //暂存文件
                    FileUtil.SaveTextFile(reportData, tempFile, Encoding.UTF8);
                    // zip压缩文件
                    ZipUtil.ZipFile(tempFile, zipFile, null);

                    //rsa加密
                    string publicKey = "-----BEGIN PUBLIC KEY-----\r\nMIGdMA0GCSqGSIb3DQEBAQUAA4GLADCBhwKBgQCRwS0MHTA7EeOnzUhrnb/3vloL+MyBkky9UwZ08AW6ghHByRACc29uGfQtAaH2iUjrWbVxCQp/zjYtrSClbG1KpzYcQ5RRxrQztdagU0X5jZMjIEIVDW96eJrXiM7NSvPlZUUHdIJXptGEcVBCldW9leZwjevYboeNRuk3xTVrkwIBAw==\r\n-----END PUBLIC KEY-----";
                    // The zip then goes through EncriptUtil's RSA file encryption with the
                    // embedded public key, and that output goes through its AES file encryption.
                    string zipEncriptFile = EncriptUtil.RsaEncryptFile(zipFile, publicKey, true);
                    //aes加密
                    string aesZipEncriptFile = EncriptUtil.AESEncryptFile(zipEncriptFile, "AES_KEY_16_CHARS", zipFile);

                    // The database rows and temp files are removed only when UploadOssData returns
                    // true for the zip, so a failed upload keeps the day's rows for another
                    // attempt.
                    if (string.IsNullOrEmpty(aesZipEncriptFile) && UploadOssData(zipFile, "BehaviorReport"))
                    {
                        DbService.GetInstance().DeleteShortVideoReportData(dataTime);
                        DbService.GetInstance().DeleteBehaviorReportData(dataTime);
                        File.Delete(tempFile);
                        File.Delete(zipFile);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message);
            }

        }
        #endregion

        /// <summary>
        /// 上传客户端操作行为 oss
        /// </summary>
        public static bool UploadOssData(string file, string uploadType)
        {
            try
            {
                // The date folder in the object key is today's date, not the report date carried
                // in the file name.
                string bucketPath = DateTime.Now.ToString("yyyyMMdd");
                FileInfo fileInfo = new FileInfo(file);
                // The endpoint comes from the OssEndpoint app setting, with a built-in default
                // when the setting is absent.
                string endpoint = System.Configuration.ConfigurationManager.AppSettings["OssEndpoint"] ?? "https://oss-cn-beijing.aliyuncs.com";
                string bucketName = "behavior-report";
                // Any environment other than Production uploads under the test prefix.
                string env = AppBaseConfig.Instance.Environment == SystemEnvironmentName.Production ? "product" : "test";
                string objectName = "";

                // The key layout is env/folder/ClientType/PC/date/file name. For example, a
                // BehaviorReport upload of a.zip in production goes to
                // product/behavior_v6/<ClientType>/PC/<today>/a.zip. Any other uploadType leaves
                // the key empty.
                if (uploadType == "BehaviorReport")
                {
                    objectName = env + "/behavior_v6/" + AppBaseConfig.Instance.ClientType.ToString() + "/PC/" + bucketPath + "/" + fileInfo.Name;
                }
                else if (uploadType == "apiresponse")
                {
                    objectName = env + "/apiresponse/" + AppBaseConfig.Instance.ClientType.ToString() + "/PC/" + bucketPath + "/" + fileInfo.Name;
                }
                else if (uploadType == "BridgeData")
                {
                    objectName = env + "/bridgeprotocol/" + AppBaseConfig.Instance.ClientType.ToString() + "/PC/" + bucketPath + "/" + fileInfo.Name;
                }

                // Temporary STS credentials from the server build the OssClient. Without a
                // successful token result the method returns false without contacting OSS.
                var result = CommonApi.QueryStsToken();
                if (result != null && result.Success)
                {
                    var _result = result.InnerData;

                    var client = new OssClient(endpoint, _result.credentials.accessKeyId, _result.credentials.accessKeySecret, _result.credentials.securityToken);

                    // 生成上传文件的签名URL，有效期为10分钟。
                    var req = new GeneratePresignedUriRequest(bucketName, objectName, SignHttpMethod.Put)
                    {
                        Expiration = DateTime.Now.AddMinutes(10),
                    };
                    var signedUrl = client.GeneratePresignedUri(req);

                    // 使用签名URL进行上传。
                    client.PutObject(signedUrl, file);
                    // Reaching this line means PutObject did not throw. Any exception along the
                    // way is logged and yields false.
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 在浏览器中打开用户协议(type为1)或隐私政策页面
        /// </summary>
        public static void OpenServiceInBorwser(AppClientType appClientType, int type)
        {
            string url = "";
            // type 1 selects the user agreement page and any other value selects the privacy page.
            // Client types without a case, including PrintingService and value 1000008, leave url
            // empty.
            switch (appClientType)
            {
                case AppClientType.YaoFaCai:
                    url = "https://terms.mall-one.example/html/yinsi/" + (type == 1 ? "yfcxy" : "yaofacai") + ".html";
                    break;
                case AppClientType.YunFu:
                    url = "https://terms.mall-two.example/html/yinsi/" + (type == 1 ? "yunfuxieyi" : "yunfu") + ".html";
                    break;
                case AppClientType.XiaoKe:
                    url = "https://terms.mall-one.example/html/yinsi/" + (type == 1 ? "xiaokeUserAgreement" : "xiaokeyinsi") + ".html";
                    break;
                case AppClientType.PrivateMall:
                    url = "https://terms.mall-one.example/html/yinsi/privateMall/" + (type == 1 ? "yonghu" : "yinsi") + ".html";
                    break;
                case AppClientType.CloudChamberlain:
                    url = "https://terms.mall-two.example/html/yinsi/" + (type == 1 ? "cloudChamberlainUserAgreement" : "cloudChamberlain") + ".html";
                    break;
                case AppClientType.OxygenTherapy:
                    url = "https://terms.oxygen-care.example/html/yinsi/oxygentherapy/" + (type == 1 ? "yonghu" : "yinsi") + ".html";
                    break;
                case AppClientType.Screens:
                    url = "https://terms.mall-two.example/html/yinsi/screens/" + (type == 1 ? "yonghu" : "yinsi") + ".html";
                    break;
                case AppClientType.Edc:
                    url = "https://terms.mall-two.example/html/yinsi/edc/" + (type == 1 ? "yonghu" : "yinsi") + ".html";
                    break;
                case AppClientType.Idcs:
                    url = "https://terms.mall-two.example/html/yinsi/idcs/" + (type == 1 ? "yonghu" : "yinsi") + ".html";
                    break;
                case AppClientType.PrintingService:
                    break;
                case (AppClientType)1000008:
                    break;
            }
            if (!string.IsNullOrEmpty(url))
            {
                // Process.Start with a URL passes it to the system's default browser; nothing
                // opens when no page matched.
                System.Diagnostics.Process.Start(url);
            }
        }

        #region 重启客户端
        public static void RestartApp()
        {
            // 页面、网络线程上的重启交给主窗体的界面线程（同切换机构）：在其它线程关闭窗体会卡住，新进程也起不来
            if (AppBaseConfig.Instance.MainForm is Control mainForm && mainForm.InvokeRequired)
            {
                // BeginInvoke queues the call and returns at once. The re-entered call then runs
                // on the UI thread, where InvokeRequired is false.
                mainForm.BeginInvoke(new Action(RestartApp));
                return;
            }
            int currentProcessId = System.Diagnostics.Process.GetCurrentProcess().Id;
            // Application.Restart starts a new instance and closes the forms. The loop then kills
            // this process by id, so other instances with the same entry-assembly name keep
            // running.
            Application.Restart();
            foreach (var p in System.Diagnostics.Process.GetProcessesByName(System.Reflection.Assembly.GetEntryAssembly().GetName().Name))
            {
                if (p.Id == currentProcessId)
                {
                    p.Kill();
                }
            }
        }

        public static void ExitApp()
        {
            // Shutdown order: record the logout, uninitialize TIM, stop network monitoring, close
            // the WebSocket and kill the browser subprocesses. All of this happens before the
            // process kills itself, because Kill skips normal cleanup.
            DbService.GetInstance().SaveLoginBehaviorReport("logout");
            //IM退出
            TImSdkService.GetInstance?.UnInitTImSdk();

            //网络检测退出
            NetStatusService.GetInstance().Stop();

            WebSocketService.Instance.CloseWebSocket();


            int currentProcessId = System.Diagnostics.Process.GetCurrentProcess().Id;

            #region 剔除浏览器进程
            CommonService.KillBrowserSubprocess();
            #endregion

            // Only the process whose id matches the current one is killed.
            foreach (var p in System.Diagnostics.Process.GetProcessesByName(System.Reflection.Assembly.GetEntryAssembly().GetName().Name))
            {
                if (p.Id == currentProcessId)
                {
                    p.Kill();
                }
            }

        }
        #endregion

        #region 对称加密密钥对生成

        /// <summary>
        /// 加密密钥生成
        /// </summary>
        /// <param name="fromDB">从数据库取的信息</param>
        /// <param name="reset">重置密钥</param>
        /// <returns></returns>
        public static (bool success, string errorMsg) EncriptKeyGen(bool fromDB = true, bool reset = false)
        {
            // When CommunicationEncryption is off, nothing is done and success is returned.
            if (AppBaseConfig.Instance.CommunicationEncryption)
            {
                var appId = AppBaseConfig.Instance.AppId;
                var data = DbService.GetInstance().QuerySecretKey(appId);
                // With fromDB true and a stored aes_key, both keys come from the database and the
                // server is not contacted.
                if (fromDB && data.ContainsKey("aes_key"))
                {
                    AppBaseConfig.Instance.PublicKey = Convert.ToString(data["rsa_public_key"]);
                    AppBaseConfig.Instance.SymmetricKey = Convert.ToString(data["aes_key"]);
                }
                else
                {
                    WebApiResult<string> pbKeyResult = null;
                    // reset asks the server for a new public key; otherwise the current one is
                    // fetched. A failure returns the server's message, or a fixed text when it has
                    // none.
                    if (reset)
                    {
                        pbKeyResult = CommonApi.ResetPublicKey();
                    }
                    else
                    {
                        pbKeyResult = CommonApi.GetPublicKey();
                    }

                    if (pbKeyResult == null || !pbKeyResult.Success)
                    {
                        return (false, string.IsNullOrEmpty(pbKeyResult?.Message) ? "获取公钥失败，请重新启动！" : pbKeyResult.Message);
                    }
                    AppBaseConfig.Instance.PublicKey = pbKeyResult.InnerData;
                    var keyBytes = new byte[16];
                    using (var rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
                    {
                        rng.GetBytes(keyBytes);
                    }
                    // The 16 random bytes become 32 lowercase hex characters; for example, bytes
                    // 0x0F and 0xA0 start the key as "0fa0".
                    var symmetricKey = string.Concat(keyBytes.Select(b => b.ToString("x2")));
                    // The new key is set in the configuration before the server accepts it. If
                    // reporting fails, the method returns an error and the database keeps its old
                    // pair.
                    AppBaseConfig.Instance.SymmetricKey = symmetricKey;

                    var symmetricResult = CommonApi.SaveSymmetricKey(symmetricKey);
                    if (symmetricResult == null || !symmetricResult.Success)
                    {
                        return (false, string.IsNullOrEmpty(symmetricResult?.Message) ? "上报私钥失败，请重新启动！" : symmetricResult.Message);
                    }
                    // The key pair is stored locally only after the server has saved the symmetric
                    // key, so a later fromDB call reuses a key the server already holds.
                    DbService.GetInstance().SaveSecretKey(appId, pbKeyResult.InnerData, symmetricKey);
                }
            }
            return (true, string.Empty);
        }
        #endregion
    }
}
