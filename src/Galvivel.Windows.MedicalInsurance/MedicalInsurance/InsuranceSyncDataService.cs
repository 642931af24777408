/*
 * Sends JSON POST requests to an internal clinic or pharmacy web system and turns the reply into a
 * WebApiResult. GetInternalApiData picks the base URL from the shared InsuranceContext setting and
 * hands off to PostQueryInternalSystemData. That method shapes the body, retries according to a
 * RequestPolicy and maps the reply. For the clinic the body is a ParamInput envelope, for the
 * pharmacy the raw model, and either is wrapped in a ParamDirectInput when a proxy is configured.
 * InsuranceContext.Instance.InsuranceSetting is read throughout, so it must be loaded before any
 * call.
 */
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Newtonsoft.Json;
using NLog;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;

namespace Galvivel.Windows.MedicalInsurance.MedicalInsurance
{
    public class InsuranceSyncDataService
    {
        private static readonly ILogger logger = LogManager.GetCurrentClassLogger();

        public static WebApiResult<object> GetInternalApiData(InsuranceSyncDataApiInput args)
        {
            string subpath = args.sub_path;
            dynamic model = args.input;
            string url = string.Empty;
            var systemType = InternalSystemType.Clinic;
            if (InsuranceContext.Instance.InsuranceSetting.DataSourceType == DataSourceType.Pharmacy)
            {
                systemType = InternalSystemType.Pharmacy;
                url = InsuranceContext.Instance.InsuranceSetting.PharmacyUrl;
            }
            else
            {
                url = InsuranceContext.Instance.InsuranceSetting.ClinicUrl;
            }
            url = url + subpath;

            // The call uses object for both type arguments, so the reply data is whatever the JSON
            // deserializer produces for object; the dynamic result is cast back to
            // WebApiResult<object>.
            dynamic response = PostQueryInternalSystemData<object, object>(url, model, systemType);
            return (WebApiResult<object>)response;
        }

        /// <summary>
        /// 调用门诊/药房系统接口
        /// </summary>
        /// <typeparam name="TResult"></typeparam>
        /// <typeparam name="TInput"></typeparam>
        /// <param name="url"></param>
        /// <param name="model"></param>
        /// <param name="systemType"></param>
        /// <param name="policy"></param>
        /// <param name="headers"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public static WebApiResult<TResult> PostQueryInternalSystemData<TResult, TInput>(string url, TInput model, InternalSystemType systemType = InternalSystemType.Clinic, RequestPolicy policy = null, Dictionary<string, string> headers = null, int timeout = 60) where TResult : class
        {
            // Stays null when the reply body is empty or a pharmacy reply deserializes to null;
            // callers then receive null rather than a failed result.
            WebApiResult<TResult> result = null;
            try
            {
                HttpClientHandler httpClientHandler = new HttpClientHandler
                {
                    AutomaticDecompression = System.Net.DecompressionMethods.GZip
                };
                // A new client and handler are built for every call; timeout is in seconds
                // (default 60) and applies to each attempt separately.
                using (HttpClient httpClient = new HttpClient(httpClientHandler))
                {
                    httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    httpClient.Timeout = TimeSpan.FromSeconds(timeout);
                    StringContent httpContent = new StringContent(string.Empty);
                    string logInput;

                    if (headers != null)
                    {
                        foreach (var header in headers)
                        {
                            httpClient.DefaultRequestHeaders.Add(header.Key, header.Value);
                        }
                    }
                    if (InsuranceContext.Instance.InsuranceSetting != null && !string.IsNullOrEmpty(InsuranceContext.Instance.InsuranceSetting.InternalSystemToken))
                    {
                        httpClient.DefaultRequestHeaders.Add("access-token", InsuranceContext.Instance.InsuranceSetting.InternalSystemToken);
                    }
                    logInput = string.Empty;
                    // Body shape by case: a direct pharmacy call sends the model itself, or {}
                    // when it is null (the log still shows the null model); a direct clinic call
                    // wraps it in ParamInput; via proxy, the same body becomes the parameters of a
                    // ParamDirectInput that names the real url.
                    if (!InsuranceContext.Instance.InsuranceSetting.IsProxy)
                    {
                        if (systemType == InternalSystemType.Pharmacy)
                        {
                            logInput = ConvertUtil.SerializeObject(model);
                            httpContent = model != null ? new StringContent(logInput, Encoding.UTF8, "application/json") : new StringContent(ConvertUtil.SerializeObject(new object()), Encoding.UTF8, "application/json");
                        }
                        else
                        {
                            logInput = ConvertUtil.SerializeObject(new ParamInput<TInput>(model));
                            httpContent = new StringContent(logInput, Encoding.UTF8, "application/json");
                        }
                    }
                    else
                    {
                        if (systemType == InternalSystemType.Pharmacy)
                        {
                            logInput = ConvertUtil.SerializeObject(new ParamDirectInput<TInput>(url, model));
                            httpContent = model != null ? new StringContent(logInput, Encoding.UTF8, "application/json") : new StringContent(ConvertUtil.SerializeObject(new ParamDirectInput<object>(url, new object())), Encoding.UTF8, "application/json");
                        }
                        else
                        {
                            logInput = ConvertUtil.SerializeObject(new ParamDirectInput<ParamInput<TInput>>(url, new ParamInput<TInput>(model)));
                            httpContent = new StringContent(logInput, Encoding.UTF8, "application/json");
                        }
                        // Replaced only after the envelope has captured the original address; from
                        // here on url, including in the error message, refers to the proxy.
                        url = InsuranceContext.Instance.InsuranceSetting.ProxyUrl;
                    }

                    var i = 0;
                    var json = string.Empty;
                    policy = policy ?? new RequestPolicy();
                    // Makes up to RetryCount + 1 attempts, 5 by default. A failure on the last
                    // attempt is rethrown to the outer catch, and earlier failures wait and retry.
                    // With the default policy, the waits after failed attempts 0 to 3 are 100,
                    // 1000, 3000 and 10000 ms; a larger RetryCount clamps the index so later waits
                    // reuse the last entry.
                    while (i <= policy.RetryCount)
                    {
                        try
                        {
                            string requestUrl = url.Contains("/") ? url.Substring(url.LastIndexOf("/")) : url;
                            logger.Info($"\n*****************调用内部接口*****************\n接口地址：{requestUrl}[第{i}次]\n入参: {logInput}");
                            var response = httpClient.PostAsync(url, httpContent).Result;
                            // A non-success status code throws here, so it counts as a failed
                            // attempt just like a network error.
                            response.EnsureSuccessStatusCode();
                            json = response.Content.ReadAsStringAsync().Result;
                            logger.Info($"[第{i}次]请求结束：\n输出结果：{json}\n");
                            break;
                        }
                        catch (Exception e)
                        {
                            logger.Info($"\n[第{i}次]请求出错: {e.Message}");
                            if (i == policy.RetryCount)
                            {
                                throw;
                            }
                        }

                        Thread.Sleep(policy.SleepMillisecond[i < policy.SleepMillisecond.Length ? i : policy.SleepMillisecond.Length - 1]);//重试等待
                        i++;
                    }
                    // Pharmacy replies use their own code/msg/data shape: code 200 maps to Success
                    // and ErrorCode is left empty. Clinic replies are expected to be WebApiResult
                    // JSON already.
                    if (systemType == InternalSystemType.Pharmacy)
                    {
                        if (!string.IsNullOrEmpty(json))
                        {
                            var yyfApiResult = ConvertUtil.DeserializeJsonToObject<YyfApiResult<TResult>>(json);
                            if (yyfApiResult != null)
                            {
                                result = new WebApiResult<TResult>()
                                {
                                    ErrorCode = string.Empty,
                                    InnerData = yyfApiResult.data,
                                    Message = yyfApiResult.msg,
                                    Success = yyfApiResult.code == 200
                                };
                            }
                        }

                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(json))
                        {
                            result = ConvertUtil.DeserializeJsonToObject<BaseModel.WebApiResult<TResult>>(json);
                        }
                    }
                    return result;
                }
            }
            catch (Exception e)
            {
                // Any exception, including the rethrown final attempt, becomes a failed result
                // instead of propagating; Message carries the url in use and the exception text.
                logger.Error(e.Message);
                return new WebApiResult<TResult>
                {
                    Success = false,
                    Message = "接口" + url + "报错：" + e.Message
                };
            }
        }

        /// <summary>
        /// Only Pharmacy gets distinct handling in the methods above; every other value, UaApi
        /// included, follows the clinic path.
        /// </summary>
        public enum InternalSystemType
        {
            /// <summary>
            /// 诊所
            /// </summary>
            Clinic = 1,
            /// <summary>
            /// 药房
            /// </summary>
            Pharmacy = 2,
            /// <summary>
            /// UA系统，以前下载数据支持的内部接口系统（已弃用）
            /// </summary>
            UaApi = 9,
        }

        /// <summary>
        /// Default retry settings, used when no policy is passed. SleepMillisecond needs at least
        /// one entry, because the wait index falls back to its last element.
        /// </summary>
        public class RequestPolicy
        {
            public int RetryCount { get; set; } = 4;

            /// <summary>
            /// 出错时，每次重试等待毫秒数
            /// </summary>
            public int[] SleepMillisecond { get; set; } = new int[] { 100, 1000, 3000, 10000 };
        }

        /// <summary>
        /// Reply envelope of the pharmacy system, converted into a WebApiResult by
        /// PostQueryInternalSystemData.
        /// </summary>
        public class YyfApiResult<T>
        {
            /// <summary>
            /// 成功是200
            /// </summary>
            public int code { get; set; }
            public string msg { get; set; }
            public T data { get; set; }
        }

        public class ParamInput
        {
            public ParamInput()
            {
                // Sid is "pc" followed by the GUID as 32 hex digits, giving a fresh id for each
                // envelope; Timestamp is Unix time in milliseconds.
                Sid = $"pc{Guid.NewGuid():n}";
                Timestamp = new DateTimeOffset(DateTime.Now).ToUnixTimeMilliseconds();
            }
            [JsonProperty("sid")]
            public string Sid { get; set; }

            [JsonProperty("timestamp")]
            public long Timestamp { get; set; }
        }

        public class ParamInput<T> : ParamInput
        {
            public ParamInput(T data)
            {
                Sid = $"pc{Guid.NewGuid():n}";
                Timestamp = new DateTimeOffset(DateTime.Now).ToUnixTimeMilliseconds();
                // Strings and collections are IEnumerable and pass through unchanged. Any other
                // non-null object is copied property by property into an ExpandoObject so that
                // product ids can be added to it.
                if (data != null && !typeof(System.Collections.IEnumerable).IsAssignableFrom(data.GetType()))
                {
                    dynamic ad = new System.Dynamic.ExpandoObject();
                    var dic = (IDictionary<string, object>)ad;
                    foreach (var item in data.GetType().GetProperties())
                    {
                        dic.Add(item.Name, item.GetValue(data, null));
                    }
                    // manageProductId is added only when the model's type lacks that property. If
                    // productId is absent, it copies manageProductId, which is either the model's
                    // own value or the one just added. A model that declares both is sent as it
                    // is.
                    if (data.GetType().GetProperty("manageProductId") == null)
                    {
                        ad.manageProductId = ProductInfo.GetProductId(AppBaseConfig.Instance.ClientType);
                    }
                    if (data.GetType().GetProperty("productId") == null)
                    {
                        ad.productId = ad.manageProductId;
                    }
                    Data = ad;
                }
                else
                {
                    Data = data;
                }

                // IP is null when no device info is loaded; SecretType is never set here, so it
                // serializes as 0.
                IP = AppBaseConfig.Instance.DeviceInfo?.IP;
                TerminalId = AppBaseConfig.Instance?.AppId;
            }

            [JsonProperty("demand")]
            public dynamic Data { get; set; }

            [JsonProperty("ip")]
            public string IP { get; set; }

            [JsonProperty("secretType")]
            public int SecretType { get; set; }

            [JsonProperty("terminalId")]
            public string TerminalId { get; set; }
        }

        /// <summary>
        /// Envelope sent to the proxy: it names the real target url and carries the original body
        /// as parameters, marked by default as a JSON POST.
        /// </summary>
        public class ParamDirectInput<T>
        {
            [JsonProperty("method")]
            public string Method { get; set; } = "POST";

            [JsonProperty("dataType")]
            public string DataType { get; set; } = "JSON";

            public ParamDirectInput(string url, T data)
            {
                Sid = $"pc{Guid.NewGuid():n}";
                Timestamp = new DateTimeOffset(DateTime.Now).ToUnixTimeMilliseconds();
                Data = data;
                Url = url;
            }

            [JsonProperty("sid")]
            public string Sid { get; set; }

            [JsonProperty("timestamp")]
            public long Timestamp { get; set; }

            [JsonProperty("parameters")]
            public T Data { get; set; }

            [JsonProperty("url")]
            public string Url { get; set; }
        }
    }
}
