/*
 * Answers getResourcePackageInfo by locating a local H5 resource package among the webApps of the
 * global AppResourceInfo and reporting its id, version, download state and local path. The package
 * is found by software_id, else by app_package_name, else by a name taken from the first path
 * segment of a URL under AppHostUrl. A package not yet downloaded is handed to WebResourceManager
 * for download before the answer is built.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Communication.Inputs.Common;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.Models.ApiModels.AppClient;
using System.Text.RegularExpressions;
using System;
using Galvivel.Windows.BaseModel.Logger;
using Galvivel.Windows.WebResourceManage;
using Galvivel.Windows.Service.Apis;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Common
{
    /// <summary>
    /// 获取h5资源包信息
    /// </summary>
    [BridgeProtocolApi("getResourcePackageInfo")]
    public class GetResourcePackageInfoApi : IBridgeProtocol<object>
    {
        /// <summary>
        /// 执行
        /// </summary>
        /// <param name="input"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            var apiInput = context.JsonString.DeserializeJsonToObject<BridgeProtocol<GetResourcePackageInfoInput>>();
            var namespaceInput = apiInput.args.Data;
            if (namespaceInput!=null)
            {
                // The URL is percent-decoded before it is compared with AppHostUrl, so an encoded
                // URL still matches.
                var url = namespaceInput.url == null ? null : Uri.UnescapeDataString(namespaceInput.url);
                var software_id = namespaceInput.software_id;
                var app_package_name = namespaceInput.app_package_name;
                UserH5UpdateSettingModel app = null;
                if (string.IsNullOrEmpty(software_id))
                {
                    if (string.IsNullOrEmpty(app_package_name))
                    {
                        // A URL that is null or does not contain AppHostUrl is answered with
                        // success and successed=true, and no package data.
                        if (url?.Contains(AppBaseConfig.Instance.AppHostUrl) == true)
                        {
                            // The group captures the first path segment after scheme and host; for
                            // a URL whose path is /pkg/index.html it yields pkg. If the pattern
                            // fails, app_package_name stays empty and the lookup below compares
                            // against that.
                            string re = "[^:]+://[^/]+/([^/]+)";
                            var mtch = Regex.Match(url, re);
                            if (mtch.Success == true)
                            {
                                app_package_name = mtch.Groups[1].Value;
                            }
                        }
                        else//不允许访问外部地址
                        {
                            return new ApiResult<object>
                            {
                                ServiceResult = new WebApiResult<object>
                                {
                                    Success=true,
                                    InnerData=new { successed=true}
                                }
                            };
                        }
                    }
                    // Find returns the first entry whose name matches; if AppResourceInfo is not a
                    // UserWebAppUpdateSettingModel or has no webApps, app is null.
                    app = (AppBaseConfig.Instance.AppResourceInfo as UserWebAppUpdateSettingModel)?.webApps?.Find(m => m.app_package_name == app_package_name);
                }
                else
                {
                    app = (AppBaseConfig.Instance.AppResourceInfo as UserWebAppUpdateSettingModel)?.webApps?.Find(m => m.software_id == software_id);
                }
                // No match by either key yields Flag=false with 没有找到本地资源包信息, and no ServiceResult
                // is filled in.
                if (app == null)
                {
                    return new ApiResult<object>
                    {
                        Flag = false,
                        Message = "没有找到本地资源包信息"
                    };
                }
                else
                {
                    if(!app.is_downloaded)
                    {
                        // The download is requested through the WebResourceManager instance built
                        // with CommonApi.RecordOssFileDownloadBehavior; is_downloaded is read
                        // afterwards, so it reflects the package state once that call returns.
                        WebResourceManager.GetInstance(CommonApi.RecordOssFileDownloadBehavior).DownloadSingleAppFile(app);
                    }
                    return new ApiResult<object>
                    {
                        ServiceResult = new WebApiResult<object>
                        {
                            Success=true,
                            InnerData = new
                            {
                                software_id = app?.software_id,
                                version = app?.version,
                                is_downloaded = app?.is_downloaded,
                                app_package_name = app?.app_package_name,
                                local_path = app?.local_path
                            }
                        }
                    };
                }
            }
            else
            {
                // A missing args.Data is reported inside ServiceResult with Success=false and
                // 参数不正确.
                return new ApiResult<object>
                {
                    ServiceResult = new WebApiResult<object>
                    {
                        Success = false,
                        Message = "参数不正确"
                    }
                };
            }
        }
    }
}
