/*
 * Runs an HTTP request on behalf of the web page. ParseCommand reads method, URL, data type,
 * parameters and headers from the bridge JSON, attaches a login token, and picks a transport by
 * method and data type. GETs aimed at the app's own host are read from the local Versions folder
 * instead. A non-empty body is parsed back into an object and returned after HandleRequestLog
 * checks it for failure. An empty one becomes an ApiResult error from ProxyErrorResponse, carrying
 * the sid found in the request parameters.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Communication.Inputs.HttpRequest;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.Common.Helper;
using Galvivel.Windows.Models;
using Galvivel.Windows.NetRequest;
using Galvivel.Windows.Service.Apis;
using Galvivel.Windows.SystemLog;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;

namespace Galvivel.Windows.AppBusiness.Protocol
{
    public class AppProxyRequestApi
    {
        internal object ParseCommand(BridgeProtocol input, string jsonString)
        {
            var headers = new Dictionary<string, string>();

            // 处理参数
            var request = ConvertUtil.DeserializeJsonToObject<BridgeProtocol<AppProxyRequestConfigInput, AppProxyRequestDataInput>>(jsonString);
            var daraInput = request.args.Data;
            var configInput = request.args.Config;
            var errorMessage = "";
            var requestResult = string.Empty;

            // Header values are copied as strings into a fresh dictionary so the token step below
            // can add or overwrite access-token.
            foreach (var item in configInput.headers)
            {
                headers.Add(item.Key, item.Value.ToString());
            }
            //获取前置机Token
            var productId = AppBaseConfig.Instance.CurrentProductID;
            // When a current product is registered in ProductManager, its PortalProduct login
            // token overwrites any access-token the page sent. If that entry is not a
            // PortalProduct or has no login, no token is added at all. Without a registered
            // product, the app login token is added only if the page sent none.
            if (!string.IsNullOrEmpty(productId) && AppBaseConfig.Instance.ProductManager.ContainsKey(productId))
            {
                var medicalProduct = AppBaseConfig.Instance.ProductManager[productId] as PortalProduct;
                if (medicalProduct != null && medicalProduct.LoginViewModel != null)
                {
                    headers["access-token"] = medicalProduct.LoginViewModel.token;
                }
            }
            else
            {
                if (!headers.ContainsKey("access-token") && AppBaseConfig.Instance.LoginInfo != null
                    && !string.IsNullOrEmpty(AppBaseConfig.Instance.LoginInfo.token))
                {
                    headers.Add("access-token", AppBaseConfig.Instance.LoginInfo.token);
                }
            }

            // Method is compared after ToUpper, so "post" matches. Any other method, or a POST
            // whose dataType is neither JSON nor FormData, leaves requestResult empty and ends in
            // the error response.
            if (daraInput.method.ToUpper() == "POST")
            {
                if (daraInput.dataType == "JSON")
                {
                    int appSecretType = 0;
                    //0 平台公用 1前置机公用 2诊中服务公用
                    if (daraInput.parameters != null && daraInput.parameters.ContainsKey("appSecretType"))
                    {
                        // appSecretType defaults to 0 when absent and is passed only to
                        // ApiRequester.ProxyRequest; a value Convert.ToInt32 cannot convert throws
                        // out of ParseCommand.
                        appSecretType = Convert.ToInt32(daraInput.parameters["appSecretType"]);
                    }
                    //httponly  cookie ,后端有生成使用后不做变更
                    if (daraInput.url.Contains("zyshopuser.") || daraInput.url.Contains("zyshoporder.") || daraInput.url.Contains("pygateway."))
                    {
                        // URLs containing these host fragments are posted as raw JSON with
                        // HttpUtils.PostJson, and the response body is used as is.
                        string postJsonMessage;
                        requestResult = HttpUtils.PostJson(daraInput.url, daraInput.parameters, out postJsonMessage, headers, 60000);
                    }
                    else
                    {
                        // Other JSON posts go through ApiRequester.ProxyRequest; its typed result
                        // is serialized back to text so every branch yields a JSON string.
                        // CommonApi.RecordApiRequestBehavior is handed in as a delegate.
                        requestResult = JsonConvert.SerializeObject(ApiRequester.ProxyRequest<object>(daraInput.url, daraInput.parameters, headers, "", 60000, appSecretType, null, CommonApi.RecordApiRequestBehavior));
                    }
                }
                else if (daraInput.dataType == "FormData")
                {
                    requestResult = HttpUtils.PostForm(daraInput.url, daraInput.parameters, out errorMessage, headers, 60000);
                }
            }
            else if (daraInput.method.ToUpper() == "GET")
            {
                // A URL containing AppHostUrl anywhere, ignoring case, is served from disk instead
                // of the network.
                if (daraInput.url.IndexOf(AppBaseConfig.Instance.AppHostUrl, StringComparison.OrdinalIgnoreCase) != -1)
                {
                    requestResult = ReadLocalFile(daraInput.url);
                }
                else
                {
                    requestResult = HttpUtils.Get(daraInput.url, daraInput.parameters, out errorMessage, headers, 60000);
                }

            }

            // The body is deserialized into a generic object so the page receives structured JSON
            // rather than a quoted string; only this path runs HandleRequestLog.
            if (!string.IsNullOrEmpty(requestResult))
            {
                var resultJsonString = ConvertUtil.DeserializeJsonToObject<object>(requestResult);
                HandleRequestLog(request, jsonString, requestResult, errorMessage);
                return resultJsonString;
            }
            else
            {
                // With no body, the sid is pulled from the request parameters so the error can be
                // matched to the call; the Error level passed here maps to Debug in
                // ProxyErrorResponse.
                var sid = GetRequestSid(ConvertUtil.SerializeObject(daraInput.parameters));
                return ProxyErrorResponse(request, jsonString, errorMessage, sid, LogLevel.Error, "0");
            }
        }

        /// <summary>
        /// 处理接口请求的日志
        /// </summary>
        /// <param name="request"></param>
        /// <param name="requestString"></param>
        /// <param name="resultString"></param>
        /// <param name="errorMessage"></param>
        private void HandleRequestLog(BridgeProtocol<AppProxyRequestConfigInput, AppProxyRequestDataInput> request, string requestString,
                                      string resultString, string errorMessage)
        {
            try
            {
                // A body that deserializes to null counts as a format error. Flag false marks an
                // error and appends its Message. Flag true with a failed ServiceResult appends
                // only the service message, and the upload still happens because errorMessage is
                // then non-empty. A transport message passed in from ParseCommand also triggers an
                // upload, even when the body reports success.
                var apiResult = ConvertUtil.DeserializeJsonToObject<ApiResult<object>>(resultString);
                var isError = false;
                if (apiResult != null)
                {
                    if (!apiResult.Flag)
                    {
                        isError = true;
                        errorMessage += apiResult.Message;
                    }
                    else if (apiResult.ServiceResult != null
                        && !apiResult.ServiceResult.Success)
                    {
                        errorMessage += apiResult.ServiceResult.Message;
                    }
                }
                else
                {
                    isError = true;
                    errorMessage += " 请求结果的数据格式错误";
                }

                if (isError || !string.IsNullOrEmpty(errorMessage))
                {
                    var config = ProductInfo.GetAppCodeConfig(AppBaseConfig.Instance.ClientType);
                    LogHelper.UploadLog(new LogViewModel(GalvivelLogLevel.Info, "0001000002", "HTTP请求失败:" + errorMessage, request.args?.Data?.url, requestString, resultString, request.sn, "HTTP代理请求", "0"));
                }
            }
            catch (Exception ex)
            {
                // Failures while checking or uploading are swallowed so they never change the
                // response already returned to the page.
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// 代理请求返回约定格式
        /// </summary>
        /// <param name="request"></param>
        /// <param name="requestString"></param>
        /// <param name="errorMessage"></param>
        /// <param name="sid"></param>
        /// <param name="level"></param>
        /// <param name="executeTime"></param>
        /// <returns></returns>
        private ApiResult<object> ProxyErrorResponse(BridgeProtocol<AppProxyRequestConfigInput, AppProxyRequestDataInput> request, string requestString, string errorMessage, string sid, LogLevel level, string executeTime = null)
        {
            // Code is "WIN", then the client abbreviation, then 0001000001; with no config the
            // abbreviation is empty, giving WIN0001000001. Only Warn maps to the Info upload
            // level, and every other level maps to Debug.
            var config = ProductInfo.GetAppCodeConfig(AppBaseConfig.Instance.ClientType);
            var apiResult = new ApiResult<object>();
            apiResult.Code = "WIN" + config?.Abbr + "0001000001";
            apiResult.Flag = false;
            apiResult.Sid = sid;
            apiResult.Message = "代理请求出错, 接口请求异常。";

            LogHelper.UploadLog(new LogViewModel(level == LogLevel.Warn ? GalvivelLogLevel.Info : GalvivelLogLevel.Debug,
                "0001000001", "请求结果为空:" + errorMessage, request.args?.Data?.url, requestString,
                string.Empty, request.sn, "代理请求", executeTime));
            return apiResult;
        }

        /// <summary>
        /// 获取请求的sid
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        private string GetRequestSid(string json)
        {
            string sid = string.Empty;
            try
            {
                // Any parse error, including JSON that is not an object, is caught and leaves sid
                // empty.
                var jobj = JObject.Parse(json);
                if (jobj.ContainsKey("sid"))
                {
                    sid = jobj["sid"]?.ToString();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            return sid;
        }

        private string ReadLocalFile(string url)
        {
            // Maps the URL path onto the Versions folder beside the application, so a path
            // /pkg/1.0/index.html becomes Versions/pkg/1.0/index.html. Decoding turns escapes such
            // as %20 into real characters, and GetFullPath resolves . and .. segments. The prefix
            // check then returns empty for anything resolving outside Versions. The root gets
            // exactly one trailing separator, so a sibling folder such as VersionsOld fails the
            // check.
            var gtServer = Path.Combine(CommonUtils.GetApplicationDirectory(), "Versions");
            Uri uri = new Uri(url);
            var fileName = uri.AbsolutePath.Substring(1);
            var filePath = Path.Combine(gtServer, fileName);
            filePath = WebUtility.UrlDecode(filePath);
            filePath = Path.GetFullPath(filePath);
            if (!filePath.StartsWith(Path.GetFullPath(gtServer).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
            {
                return string.Empty;
            }
            // An empty string from either exit makes ParseCommand return the error response.
            return FileUtil.ReadFileString(filePath);
        }
    }
}
