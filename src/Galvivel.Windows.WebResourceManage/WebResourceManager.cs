/*
 * Fetches the server's web-app update settings for a client type and downloads the web resources
 * they list, through one shared manager. GetInstance creates that manager once and passes the
 * download callback to a WebResourceService, which does the downloading. Both version-download
 * methods send the locally stored versions to the API, add local custom settings, may adopt the
 * server-reported device IP, then let the service replace the web-app list. DownloadSingleResource
 * maps a resource URL back to its web app and downloads only that app.
 */
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.BaseModel.Configs;
using Galvivel.Windows.Models.ApiModels.AppClient;
using Galvivel.Windows.NetRequest;
using Galvivel.Windows.Service.Apis;
using Galvivel.Windows.Service.Database;
using Galvivel.Windows.WebResourceManage.Service;
using System;
using System.Text.RegularExpressions;

namespace Galvivel.Windows.WebResourceManage
{

    public class WebResourceManager
    {
        private string appHostUrl
        {
            get
            {
                return AppBaseConfig.Instance.AppHostUrl;
            }
        }

        /// <summary>
        /// Holds the download callback; cleared by Dispose.
        /// </summary>
        private IWebResourceService webResourceService;

        /// <summary>
        /// Filled only by DownloadWebAppVersion; DownloadWebAppVersionProduct returns its settings
        /// rather than storing them here.
        /// </summary>
        public UserWebAppUpdateSettingModel AppResourceInfo
        {
            get;set;
        }
        
        private WebResourceManager(Action<AfterDownloadFileActonArgs> afterDownloadFileAction)
        {
            webResourceService = new WebResourceService();
            webResourceService.AfterDownloadFileAction = afterDownloadFileAction;
        }

        private static WebResourceManager manager;
        /// <summary>
        /// The callback is used only when no instance exists; later calls return the existing
        /// manager and ignore the argument until Dispose clears it.
        /// </summary>
        public static WebResourceManager GetInstance(Action<AfterDownloadFileActonArgs> afterDownloadFileAction)
        {
            if (manager == null)
            {
                manager = new WebResourceManager(afterDownloadFileAction);
            }
            return manager;
        }
        /// <summary>
        /// Returns true only when the API call succeeds and the service step does not throw; a null
        /// or unsuccessful response, or any exception, gives false.
        /// </summary>
        public bool DownloadWebAppVersion(string clientType)
        {
            try
            {
                var localVersions = DbService.GetInstance().QueryLocalVersions(string.Empty);
                // The last argument is true unless the client type is listed in noTokenClient.
                var resultApi = CommonApi.GetWebAppUpdateSettingModel(clientType, localVersions, !AppBaseConfig.Instance.noTokenClient.Contains(clientType));
                if (resultApi != null && resultApi.Success)
                {
                    this.AppResourceInfo= resultApi.InnerData;
                    this.AppResourceInfo.customSettings = DbService.GetInstance().QueryCustomSettings();
                    // The device IP is overwritten only by a non-empty server IP that differs from
                    // SystemConst.DefaultIp; otherwise it is kept.
                    if (!string.IsNullOrEmpty(AppResourceInfo?.clientInfo?.ip))
                    {
                        if (AppResourceInfo?.clientInfo?.ip != SystemConst.DefaultIp)
                        {
                            AppBaseConfig.Instance.DeviceInfo.IP = AppResourceInfo?.clientInfo?.ip ?? AppBaseConfig.Instance.DeviceInfo.IP;
                        }
                    }
                    var localVersion = DbService.GetInstance().GetLocalVersions();
                    // The server's web-app list is replaced by what the service returns for it,
                    // given the host URL and the local versions.
                    AppResourceInfo.webApps = webResourceService.UpdateAndDownloadWebResource(appHostUrl, AppResourceInfo.webApps, localVersion);
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Same steps as DownloadWebAppVersion, but the settings go back to the caller; null means
        /// the call failed or threw.
        /// </summary>
        public UserWebAppUpdateSettingModel DownloadWebAppVersionProduct(string clientType)
        {
            try
            {
                var localVersions = DbService.GetInstance().QueryLocalVersions(string.Empty);
                var resultApi = CommonApi.GetWebAppUpdateSettingModel(clientType, localVersions, !AppBaseConfig.Instance.noTokenClient.Contains(clientType));
                if (resultApi != null && resultApi.Success)
                {
                    var AppResourceInfo = resultApi.InnerData;
                    AppResourceInfo.customSettings = DbService.GetInstance().QueryCustomSettings();
                    if (!string.IsNullOrEmpty(AppResourceInfo?.clientInfo?.ip))
                    {
                        if (AppResourceInfo?.clientInfo?.ip != SystemConst.DefaultIp)
                        {
                            AppBaseConfig.Instance.DeviceInfo.IP = AppResourceInfo?.clientInfo?.ip ?? AppBaseConfig.Instance.DeviceInfo.IP;
                        }
                    }
                    var localVersion = DbService.GetInstance().GetLocalVersions();
                    AppResourceInfo.webApps = webResourceService.UpdateAndDownloadWebResource(appHostUrl, AppResourceInfo.webApps, localVersion);
                    return AppResourceInfo;
                }
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Any exception from the service becomes false.
        /// </summary>
        public bool DownloadSingleAppFile(UserH5UpdateSettingModel t)
        {
            try
            {
                return webResourceService.DownloadSingleAppFile(t);
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns true when there is nothing to download: a blank URL, a URL outside AppHostUrl,
        /// no package match, no matching app, or an app already downloaded.
        /// </summary>
        public bool DownloadSingleResource(string url)
        {
            bool result = true;

            if(!string.IsNullOrWhiteSpace(url) && url?.Contains(AppBaseConfig.Instance.AppHostUrl) == true)
            {
                string pattern = @"[^:]+://[^/]+/([^/]+)";
                string packageName = string.Empty;
                var match = Regex.Match(url, pattern);
                if (match.Success)
                {
                    packageName = match.Groups[1].Value;
                }

                if (!string.IsNullOrEmpty(packageName))
                {
                    // The shared AppBaseConfig settings are searched first, not this manager's
                    // AppResourceInfo; the current product's settings are only a fallback.
                    var model = AppBaseConfig.Instance.AppResourceInfo as UserWebAppUpdateSettingModel;
                    var item = model?.webApps?.Find(m => m.app_package_name == packageName);
                    if(item == null && AppBaseConfig.Instance.ProductManager.ContainsKey(AppBaseConfig.Instance.CurrentProductID))
                    {
                        item = (AppBaseConfig.Instance.ProductManager[AppBaseConfig.Instance.CurrentProductID] as Models.PortalProduct)?.AppResourceInfo?.webApps?.Find(m => m.app_package_name == packageName);

                    }
                    if(item != null && !item.is_downloaded)
                    {
                        result = DownloadSingleAppFile(item);
                    }

                }
            }
            return result;
        }

        /// <summary>
        /// Clears the static instance so the next GetInstance builds a new manager with the
        /// callback it is given.
        /// </summary>
        public void Dispose()
        {
            webResourceService = null;
            manager = null;
        }
    }
}
