/*
 * Sends POST requests through HttpUtils after wrapping the caller's payload in an HttpParam
 * envelope that may be encrypted, then turns the raw HTTP reply into an ApiResult. Both public
 * entry points follow the same order: build the envelope, add the login token header with
 * TakeToken, run the before hook, post and time the call, run the after hook, then pass the reply
 * to ProcessResult. ProcessResult decrypts encrypted replies with the symmetric key and logs
 * failures. For some gateway error codes it also resets the secret key, or shows a message and
 * restarts the app. The encryption switch, keys, environment and login token all come from
 * AppBaseConfig.Instance.
 */
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.Common.Winform;
using Galvivel.Windows.SystemLog;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Galvivel.Windows.NetRequest
{
    /// <summary>
    /// 接口请求工具类
    /// </summary>
    public static class ApiRequester
    {
        static readonly ILogger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// URL fragments that skip the access-token header. TakeToken matches them with Contains,
        /// so a fragment can appear anywhere in the URL, not only at its end.
        /// </summary>
        static List<string> NoTokenUrlSuffix = new List<string>() {
           "/lid/workerId/assign"
        };

        /// <summary>
        /// 代理api请求，由参数字典中的sid、timestamp、demand组装请求参数
        /// </summary>
        /// <param name="url">请求接口全路径</param>
        /// <param name="model">请求参数字典</param>
        /// <param name="headers">请求头</param>
        /// <param name="command">命令</param>
        /// <param name="timeout">超时时间,单位 毫秒</param>
        public static ApiResult<TResult> ProxyRequest<TResult>(string url, Dictionary<string, object> model, Dictionary<string, string> headers = null, string command = "", int timeout = 60000, int secretType = 2,Action<BeforeActonArgs> beforeAction=null,Action<AfterActonArgs> afterAction=null)
      where TResult : class
        {
            // Only the sid, timestamp and demand keys are read from the dictionary. Any other key
            // is ignored, apart from appearing in the DEV log.
            var requestModel = MakeProxyParamInput(url, model, secretType);

            // A null headers argument is replaced so that TakeToken can add to it. A dictionary
            // supplied by the caller is changed in place.
            headers = headers ?? new Dictionary<string, string>();
            TakeToken(headers, url);

            beforeAction?.Invoke(new BeforeActonArgs { });


            // Times are Unix milliseconds taken around the single post. For example, a start of
            // 1000 and an end of 1350 give the after hook a 350 ms window.
            var startTime= DateTimeOffset.Now.ToUnixTimeMilliseconds();
            var result = HttpUtils.Post(url, requestModel, headers, timeout);
            var endTime=DateTimeOffset.Now.ToUnixTimeMilliseconds();
            // Status 901 is reported as TIMEOUT, and any other status is sent as its number, so
            // 200 becomes "200". Unlike ApiRequest, no error text is appended.
            afterAction?.Invoke(new AfterActonArgs { protocolType="HTTP",url=url,startTime=startTime,endTime=endTime,result=result.HttpStatus==901?"TIMEOUT":Convert.ToString(result.HttpStatus) });

            var response = ProcessResult<TResult>(url, requestModel, result, command);

            return response;
        }

        /// <summary>
        /// api请求（posthttp请求）
        /// </summary>
        /// <param name="url">请求接口全路径</param>
        /// <param name="model">请求参数，必须是对象</param>
        /// <param name="headers">请求头</param>
        /// <param name="command">命令</param>
        /// <param name="timeout">超时时间,单位 毫秒</param>
        /// <param name="header">后置处理（记录请求监测点）</param>
        /// <param name="retryTime">请求失败（非200）时的重试次数</param>
        public static WebApiResult<TResult> ApiRequest<TResult, T>(string url, T model, Dictionary<string, string> headers = null, string command = "", int timeout = 60000, int secretType = 2, Action<BeforeActonArgs> beforeAction = null, Action<AfterActonArgs> header = null, int retryTime = 0)
             where TResult : class
        {
            // The model goes through the HttpParam<T> constructor, which copies its properties
            // into a dynamic object and adds product ids.
            var requestModel = MakeApiParamInput(url, model, secretType);

            headers = headers ?? new Dictionary<string, string>();
            TakeToken(headers, url);


            beforeAction?.Invoke(new BeforeActonArgs { });

            var startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();

            var result = HttpUtils.Post(url, requestModel, headers, timeout);
            // With retryTime 2 there are up to three posts: the first plus two retries, stopping
            // at the first 200. The timing window covers every attempt.
            for (int i = 0; i < retryTime && result.HttpStatus != 200; i++)
            {
                result = HttpUtils.Post(url, requestModel, headers, timeout);
            }
            var endTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();
            // The result joins the status and the error text, so 500 with error "x" gives "500x",
            // and 901 gives "TIMEOUT" followed by the error.
            header?.Invoke(new AfterActonArgs { protocolType = "http", url = url, startTime = startTime, endTime = endTime, result = (result.HttpStatus == 901 ? "TIMEOUT" : Convert.ToString(result.HttpStatus)) + result.Error });

            WebApiResult<TResult> serviceResult = null;
            if (result != null)
            {
                var response = ProcessResult<TResult>(url, requestModel, result, command);

                //统一处理：如果serviceResult为空，则根据错误报文组装serviceResult
                if (response?.ServiceResult == null)
                {
                    // When ProcessResult left ServiceResult empty, a failed WebApiResult is built
                    // from the envelope's code and message, so the caller gets a failure object
                    // instead of null.
                    response.ServiceResult = new WebApiResult<TResult>();
                    response.ServiceResult.ErrorCode = response.Code;
                    response.ServiceResult.Success = false;
                    response.ServiceResult.Message = response.Message;
                    response.ServiceResult.InnerData = default(TResult);
                }
                // Only the inner ServiceResult is returned, and the envelope fields such as Sid
                // and Flag are dropped.
                serviceResult = response?.ServiceResult;
            }

            return serviceResult;
        }


        #region private method

        /// <summary>
        /// The parameterless HttpParam&lt;object&gt; constructor gives sid and timestamp generated
        /// values unless the dictionary supplies them. Only AES (type 2) is applied here. Any other
        /// type, or a missing demand key, sends demand unchanged with SecretType 0.
        /// </summary>
        static HttpParam<object> MakeProxyParamInput(string url, Dictionary<string, object> model, int secretType)
        {
            HttpParam<object> newModel = new HttpParam<object>();
            if (model.ContainsKey("sid"))
            {
                newModel.Sid = Convert.ToString(model["sid"]);
            }
            if (model.ContainsKey("timestamp"))
            {
                newModel.Timestamp = Convert.ToInt64(model["timestamp"]);
            }

            // When communication encryption is switched off in config, the request is sent
            // unencrypted whatever secretType the caller passed.
            if (!AppBaseConfig.Instance.CommunicationEncryption)
            {
                secretType = 0;
            }

            if (secretType == 2 && model.ContainsKey("demand"))
            {
                newModel.SecretType = secretType;
                // demand is serialized to JSON and then AES-encrypted with the configured
                // symmetric key, and the cipher string replaces the object in Data.
                newModel.Data = EncriptUtil.AESEncrypt(ConvertUtil.SerializeObject(model["demand"]), AppBaseConfig.Instance.SymmetricKey);
            }
            else
            {
                newModel.SecretType = 0;
                newModel.Data = model.ContainsKey("demand") ? model["demand"] : null;
            }

            // In DEV, both the plain and the encrypted forms are logged so they can be compared.
            if (AppBaseConfig.Instance.Environment == SystemEnvironmentName.DEV)
            {
                logger.Info("===============APP请求===============");
                logger.Info("接口:" + url);
                logger.Info("明文参数:" + ConvertUtil.SerializeObject(model));
                logger.Info("密文参数:" + ConvertUtil.SerializeObject(newModel));
            }

            return newModel;
        }
        static HttpParam<object> MakeApiParamInput<T>(string url, T model, int secretType)
        {
            HttpParam<object> newModel = new HttpParam<object>(model);
         
            if (!AppBaseConfig.Instance.CommunicationEncryption)
            {
                secretType = 0;
            }

            // Type 1 encrypts the serialized model with the RSA public key and type 2 with AES.
            // Any other value keeps the plain Data set by the constructor and marks SecretType 0.
            if (secretType == 1)
            {
                newModel.SecretType = secretType;
                //RSA公钥加密
                newModel.Data = EncriptUtil.RsaEncryptByKey(ConvertUtil.SerializeObject(model), AppBaseConfig.Instance.PublicKey, true);

            }
            else if (secretType == 2)
            {
                newModel.SecretType = secretType;
                //对称密钥加密
                newModel.Data = EncriptUtil.AESEncrypt(ConvertUtil.SerializeObject(model), AppBaseConfig.Instance.SymmetricKey);
            }
            else
            {
                newModel.SecretType = 0;
            }

            //调试模式打印日志
            if (AppBaseConfig.Instance.Environment == SystemEnvironmentName.DEV)
            {
                logger.Info("===============APP请求===============");
                logger.Info("接口:" + url);
                logger.Info("明文参数:" + ConvertUtil.SerializeObject(model));
                logger.Info("密文参数:" + ConvertUtil.SerializeObject(newModel));
            }

            return newModel;
        }

        /// <summary>
        /// Only status 200 is parsed. Any other status yields a failed ApiResult whose
        /// ServiceResult carries the status as its ErrorCode, so a 500 gives ErrorCode "500".
        /// </summary>
        static ApiResult<TResult> ProcessResult<TResult>(string url, HttpParam<object> newModel, HttpRequsetResult<string> result, string command)
       where TResult : class
        {
            string ServerRuntimeError = string.Empty;
            string ServerRuntimeErrorDES = string.Empty;
            var gatewayConfig= ProductInfo.GetAppCodeConfig(AppBaseConfig.Instance.ClientType);
            ApiResult<TResult> response = null;
            // The SecretType of the request envelope decides whether the reply is read as
            // encrypted.
            var secretType = newModel.SecretType;
            if (result.HttpStatus == 200)
            {
                //响应code
                string deResponse = ("WIN" + gatewayConfig?.Abbr + "0014000003").ToUpper();
                string dResponse = ("WIN" + gatewayConfig?.Abbr + "0014000004").ToUpper();

                //响应为密文
                if (secretType == 2 || secretType == 1)
                {
                    // In the encrypted reply, serviceResult arrives as a cipher string, while the
                    // outer fields are plain.
                    ApiResultEncript res = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResultEncript>(result.Result);
                    //判断响应报文中标识是否是正确
                    if (res.Flag)
                    {
                        //业务公共头
                        response = new ApiResult<TResult>
                        {
                            Code = res.Code,
                            Flag = res.Flag,
                            Message = res.Message,
                            Sid = res.Sid,
                            Timestamp = res.Timestamp
                        };
                        try
                        {
                            // The reply is decrypted with the symmetric key in both RSA and AES
                            // modes and then parsed. A failure in either step is caught.
                            response.ServiceResult = Newtonsoft.Json.JsonConvert.DeserializeObject<WebApiResult<TResult>>(EncriptUtil.AESDecrypt(Convert.ToString(res.ServiceResult), AppBaseConfig.Instance.SymmetricKey));
                        }
                        catch (Exception ex)
                        {
                            // The reply is turned into a failure, so the !Flag branch below logs
                            // it. In AES mode its deResponse code then triggers the key reset.
                            response.Flag = false;
                            response.Code = (secretType == 1 ? dResponse : deResponse);
                            response.Message = ex.Message;
                        }
                    }
                    else
                    {
                        // When the server flagged a failure, the reply is parsed directly and
                        // serviceResult is not decrypted.
                        response = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResult<TResult>>(result.Result);
                    }
                }
                //响应为明文
                else
                {
                    response = ConvertUtil.DeserializeJsonToObject<ApiResult<TResult>>(result.Result);
                }

                if (AppBaseConfig.Instance.Environment == SystemEnvironmentName.DEV)
                {
                    logger.Info("明文出参:" + Newtonsoft.Json.JsonConvert.SerializeObject(response));
                    logger.Info("密文出参:" + result.Result);
                    logger.Info("===============结束===============");
                }

                if (!response.Flag)
                {
                    response.ServiceResult = response.ServiceResult ?? new WebApiResult<TResult> { Success = false, ErrorCode = response.Code, Message = response.Message };
                    string msg = command + "--" + url + "---" + (response.Message ?? Newtonsoft.Json.JsonConvert.SerializeObject(response));
                    // Messages that contain the token-expiry text are logged at INFO, and all
                    // other failures at WARN.
                    LogHelper.UploadLog(new LogViewModel(msg.Contains("token已经过期") ? GalvivelLogLevel.INFO : GalvivelLogLevel.WARN, "0001000003", msg, url, ConvertUtil.SerializeObject(newModel), ConvertUtil.SerializeObject(response), newModel?.Sid, "ApiRequest", result.ExecuteTime));

                    //数字签名验证失败
                    var resultCode = response.Code?.ToUpper();
                    // Codes are compared upper-cased. The first group resets the secret key, the
                    // second group is matched but does nothing, and the third group prompts the
                    // user and restarts the app.
                    if (resultCode == deResponse || resultCode == "SERGTW1301100004" || resultCode == "SERGTW1301100006")
                    {
                        AppEvent.ReSetSecretKey?.Invoke(false);
                    }
                    else if (resultCode == dResponse || resultCode == "SERGTW1301100003" || resultCode == "SERGTW1301100007")
                    {
                    }
                    else if (resultCode == "SERGTW1201100003" || resultCode == "SERGTW1201100006" || resultCode == "SERGTW1201100010")
                    {
                        //token无效或已经过期
                        var errorMsg = string.IsNullOrEmpty(response?.Message) ? "token已经过期，请重新登录！" : response?.Message;
                        // A modal message box blocks until it is closed, and only then is
                        // AppRestart raised. An empty server message falls back to the fixed
                        // login-again text.
                        MessageBoxEx.Show(errorMsg, "温馨提示");
                        //重新登录
                        AppEvent.AppRestart?.Invoke();
                    }
                }
            }
            else
            {
                // A non-200 reply is logged at INFO together with its error text and trace.
                LogHelper.UploadLog(new LogViewModel(GalvivelLogLevel.INFO, "0001000001", command + "--" + url + "--" + result.Error + "--" + result.Trace, url, ConvertUtil.SerializeObject(newModel), ConvertUtil.SerializeObject(result), newModel?.Sid, "ApiRequest", result.ExecuteTime));
                // No reply envelope exists here, so the timestamp is the current UTC time. The Sid
                // is copied from the request so the failure can be matched to it.
                response = new ApiResult<TResult>
                {
                    Flag = false,
                    Message = result.Error,
                    Sid = newModel.Sid,
                    Timestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                    ServiceResult = new WebApiResult<TResult>
                    {
                        Success = false,
                        Message = result?.Error,
                        ErrorCode = Convert.ToString(result.HttpStatus)
                    }
                };
            }
            return response;
        }


        /// <summary>
        /// Adds the logged-in user's token as access-token only when three things hold: the URL
        /// matches no fragment in NoTokenUrlSuffix, the caller has not set the header, and a
        /// non-empty token exists. Otherwise the headers stay as they are.
        /// </summary>
        static void TakeToken(Dictionary<string, string> headers, string url)
        {
            if (!NoTokenUrlSuffix.Any(s => url.Contains(s)))
            {
                if (!headers.ContainsKey("access-token"))
                {
                    if (AppBaseConfig.Instance.LoginInfo != null)
                    {
                        if (!string.IsNullOrEmpty(AppBaseConfig.Instance.LoginInfo.token))
                        {
                            headers.Add("access-token", AppBaseConfig.Instance.LoginInfo.token);
                        }
                    }
                }
            }
        }

        #endregion

    }


    /// <summary>
    /// 加密接口响应数据
    /// </summary>
    public class ApiResultEncript
    {
        /// <summary>
        /// Timestamp defaults to now and Flag to true, so a reply that omits opFlag is treated as
        /// successful when it is deserialized.
        /// </summary>
        public ApiResultEncript()
        {
            Timestamp = DateTimeOffset.Now.ToUnixTimeMilliseconds();
        }

        /// <summary>
        /// 标记
        /// </summary>
        [Newtonsoft.Json.JsonProperty("opFlag")]
        public bool Flag { get; set; } = true;

        /// <summary>
        /// 错误代码
        /// </summary>
        [Newtonsoft.Json.JsonProperty("errorCode")]
        public string Code { get; set; }

        /// <summary>
        /// 错误信息
        /// </summary>
        [Newtonsoft.Json.JsonProperty("errorMsg")]
        public string Message { get; set; }

        /// <summary>
        /// 时间戳
        /// </summary>
        [Newtonsoft.Json.JsonProperty("timestamp")]
        public object Timestamp { get; set; }

        /// <summary>
        /// 会话流水
        /// </summary>
        [Newtonsoft.Json.JsonProperty("sid")]
        public string Sid { get; set; }

        /// <summary>
        /// 业务结果
        /// </summary>
        [Newtonsoft.Json.JsonProperty("serviceResult")]
        public string ServiceResult { get; set; }
    }


    /// <summary>
    /// 前置处理
    /// </summary>
    public class BeforeActonArgs
    {

    }

    /// <summary>
    /// 后置处理
    /// </summary>
    public class AfterActonArgs
    {
        public string url { get; set; }
        /// <summary>
        /// startTime and endTime are Unix milliseconds taken just before and just after posting.
        /// </summary>
        public long startTime { get; set; }
        public long endTime { get; set; }
        /// <summary>
        /// 错误码和错误消息
        /// </summary>
        public string result { get; set; }

        public string protocolType { get; set; }

    }
    public class AfterDownloadFileActonArgs
    {

        public string url { get; set; }
        public long startTime { get; set; }
        public long endTime { get; set; }
        public string result { get; set; }

        public string protocolType { get; set; }

    }
}
