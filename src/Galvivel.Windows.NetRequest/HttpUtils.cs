/*
 * Wraps blocking HTTP calls: a GET that builds a query string, JSON POSTs that return a string or
 * a result object, a form POST, a file download to disk and a multipart file upload. The static
 * constructor builds an IHttpClientFactory and sets process-wide ServicePointManager options,
 * which several methods set again before sending. Get and Post take a client from the factory
 * named after the URL host, PostJson builds and disposes its own HttpClient, and PostForm,
 * DownloadFile and UploadFile use HttpWebRequest. Each call waits synchronously on async results.
 * String-returning methods report failure through an out error and return an empty string, Post
 * and DownloadFile fill an HttpRequsetResult, and UploadFile lets exceptions propagate.
 */
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.SystemLog;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Http;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;

namespace Galvivel.Windows.NetRequest
{
    /// <summary>
    /// Http处理类
    /// </summary>
    public static class HttpUtils
    {
        /// <summary>
        /// User-Agent value sent by every method except UploadFile; the static constructor builds
        /// it once by joining AppBaseConfig's UserAgent and Version with a space.
        /// </summary>
        private static readonly string     DefaultUserAgent;
        /// <summary>
        /// Source of the clients used by Get and Post; the other methods never touch it.
        /// </summary>
        private static readonly IHttpClientFactory httpClientFactory;
        /// <summary>
        /// Runs once, before the first use of any member; the ServicePointManager settings made
        /// here are static and apply to the whole process, not only to this class.
        /// </summary>
        static HttpUtils()
        {
            // Builds a throwaway DI container only to get the default IHttpClientFactory that
            // AddHttpClient registers.
            httpClientFactory = new ServiceCollection().AddHttpClient().BuildServiceProvider().GetService<IHttpClientFactory>();
            ServicePointManager.DnsRefreshTimeout = 60000;  // DNS解析缓存存活时间：ms
            ServicePointManager.DefaultConnectionLimit = 512;  // 每个节点 最大的并发数
            // Limits the protocol to TLS 1.2; most methods below assign the same value again
            // before each request.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            ServicePointManager.DefaultConnectionLimit = 512;

            // Installs the certificate check for the process; later methods reassign the same
            // callback.
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
            DefaultUserAgent = AppBaseConfig.Instance.UserAgent + " " + AppBaseConfig.Instance.Version;
        }
        /// <summary>
        /// Accepts the server certificate only when SslPolicyErrors is None, so a name mismatch, a
        /// missing certificate or a chain error fails the connection.
        /// </summary>
        private static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            return errors == SslPolicyErrors.None;
        }


        /// <summary>
        /// Get请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="parameters">以&amp;拼接url</param>
        /// <param name="headers">设置请求头</param>
        /// <param name="timeout">超时时间(默认60s)</param>
        /// <returns></returns>
        public static string Get(string url, IDictionary<string, object> parameters, out string error, Dictionary<string, string> headers = null, int timeout = 60000)
        {
            // Starts empty so that the catch can append the exception message after any response
            // body captured below.
            error = string.Empty;
            try
            {
                // Parsed from the URL before parameters are appended and used only for its Host; a
                // malformed URL throws UriFormatException here, which the catch turns into an
                // empty result.
                Uri uri = new Uri(url);
                // 组织参数
                if (parameters != null)
                {
                    if (url.IndexOf('?') == -1)
                    {
                        url += "?";
                        url = parameters.Aggregate(url, (current, obj) => current + obj.Key + "=" + obj.Value + "&");
                        url = url.TrimEnd('&');
                    }
                    else
                    {
                        url = parameters.Aggregate(url, (current, obj) => current + "&" + obj.Key + "=" + obj.Value);
                    }
                }

                // CreateClient returns a new HttpClient on each call while the factory pools the
                // handlers, so the headers added below apply to this call only.
                var httpClient = httpClientFactory.CreateClient(uri.Host);

                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                ServicePointManager.DefaultConnectionLimit = 512;
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);

                // Timeout is in milliseconds; the default 60000 is 60 seconds.
                httpClient.Timeout = TimeSpan.FromMilliseconds(timeout);
                httpClient.DefaultRequestHeaders.Add("User-Agent", DefaultUserAgent);
                if (headers != null)
                {
                    foreach (KeyValuePair<string, string> keyValuePair in headers)
                    {
                        // An invalid name, or one that belongs only on content, makes Add throw,
                        // and the catch then returns an empty string.
                        httpClient.DefaultRequestHeaders.Add(keyValuePair.Key, keyValuePair.Value);
                    }
                }

                // Blocks the calling thread until the response headers arrive.
                var task = httpClient.GetAsync(url).ConfigureAwait(false).GetAwaiter();
                var responseMessage = task.GetResult();
                // For 400, 500 and 502 the body is saved into error before EnsureSuccessStatusCode
                // throws, so the catch appends the exception message after that body; other
                // failing codes give only the exception message.
                if (responseMessage.StatusCode == HttpStatusCode.BadRequest ||
                    responseMessage.StatusCode == HttpStatusCode.InternalServerError ||
                    responseMessage.StatusCode == HttpStatusCode.BadGateway)
                {
                    error = responseMessage.Content.ReadAsStringAsync().Result;
                }
                responseMessage.EnsureSuccessStatusCode();
                return responseMessage.Content.ReadAsStringAsync().Result;
            }
            catch (Exception exception)
            {
                error = error + exception.Message;
                // An empty string stands for both failure and a successful empty body, so callers
                // must check error to tell them apart.
                return string.Empty;
            }
        }

        /// <summary>
        /// Post请求(提交Json数据)
        /// </summary>
        /// <param name="url"></param>
        /// <param name="model">Post参数(Json)</param>
        /// <param name="headers">设置请求头</param>
        /// <param name="timeout">超时时间(默认60s)</param>
        /// <returns></returns>
        public static string PostJson(string url, IDictionary<string, object> model, out string error, Dictionary<string, string> headers = null, int timeout = 60000)
        {
            error = string.Empty;
            // Returned only from the catch path; a successful request returns from inside the try.
            string result = string.Empty;

            Stopwatch sw = new Stopwatch();
            sw.Start();

            try
            {
                ServicePointManager.DefaultConnectionLimit = 512;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                // A fresh handler with gzip decompression is created and disposed for every call,
                // so no connection is reused between PostJson calls.
                using (HttpClientHandler httpClientHandler = new HttpClientHandler() { AutomaticDecompression = DecompressionMethods.GZip })
                using (var client = new HttpClient(httpClientHandler))
                {
                    ServicePointManager.DefaultConnectionLimit = 512;
                    ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);

                    client.Timeout = TimeSpan.FromMilliseconds(timeout);
                    client.DefaultRequestHeaders.Add("User-Agent", DefaultUserAgent);
                    // The login token goes out as access-token only when a token exists and the
                    // caller did not pass an access-token header, because Add would otherwise send
                    // both values.
                    if (AppBaseConfig.Instance.LoginInfo != null && !string.IsNullOrEmpty(AppBaseConfig.Instance.LoginInfo.token) && (headers == null || !headers.ContainsKey("access-token")))
                    {
                        client.DefaultRequestHeaders.Add("access-token", AppBaseConfig.Instance.LoginInfo.token);
                    }
                    if (headers != null)
                    {
                        foreach (KeyValuePair<string, string> keyValuePair in headers)
                        {
                            client.DefaultRequestHeaders.Add(keyValuePair.Key, keyValuePair.Value);
                        }
                    }
                   
                    // 设置请求头
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                    // 发送请求
                    var responseMessage = client.PostAsync(url, new StringContent(ConvertUtil.SerializeObject(model), Encoding.UTF8,"application/json")).Result;

                    // Same handling as Get: for 400, 500 and 502 the body is kept in error before
                    // EnsureSuccessStatusCode throws.
                    if (responseMessage.StatusCode == HttpStatusCode.BadRequest ||
                        responseMessage.StatusCode == HttpStatusCode.InternalServerError ||
                        responseMessage.StatusCode == HttpStatusCode.BadGateway)
                    {
                        error = responseMessage.Content.ReadAsStringAsync().Result;
                    }
                    responseMessage.EnsureSuccessStatusCode();

                    var responseData = responseMessage.Content.ReadAsStringAsync().Result;
                    sw.Stop();
                    return responseData;
                }
            }
            catch (Exception ex)
            {
                // Joins the messages of up to three exception levels, each ending in ";". Example:
                // an AggregateException wrapping an HttpRequestException that wraps a WebException
                // gives "m1;m2;m3;".
                error = error + ex.Message + ";";
                if (ex.InnerException != null)
                {
                    error = error + ex.InnerException.Message + ";";
                    if (ex.InnerException.InnerException != null)
                    {
                        error = error + ex.InnerException.InnerException.Message + ";";
                    }
                }
            }
            finally
            {
                // Runs on both paths, after the return value has already been chosen.
                sw.Stop();
                sw = null;
                GC.Collect();
            }

            // Reached only after the catch, so it always returns an empty string.
            return result;
        }

        /// <summary>
        /// Post请求(提交Json数据)
        /// </summary>
        /// <param name="url"></param>
        /// <param name="model">Post参数(Json)</param>
        /// <param name="headers">设置请求头</param>
        /// <param name="timeout">超时时间(默认60s)</param>
        /// <returns></returns>
        public static HttpRequsetResult<string> Post(string url, HttpParam<object> model, Dictionary<string, string> headers = null, int timeout = 60000, Action<HttpClient, HttpParam<object>> beforeRequest=null, Action<HttpClient, HttpResponseMessage> endRequest=null)
        {
            // Collects the error text; the result keeps HttpStatus 0 and a null Result until a
            // branch below sets them.
            string          error  = string.Empty;
            HttpRequsetResult<string> httpRequsetResult = new HttpRequsetResult<string>();
            Stopwatch       sw     = new Stopwatch();
            // Declared outside the try so the catch blocks can read the real status code when a
            // response arrived before the exception.
            HttpResponseMessage responseMessage=null;
            try
            {
                Uri uri = new Uri(url);
                // Same host-named factory client as Get; headers added here belong to this client
                // instance only.
                var httpClient = httpClientFactory.CreateClient(uri.Host);
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                httpClient.Timeout = TimeSpan.FromMilliseconds(timeout);
                httpClient.DefaultRequestHeaders.Add("User-Agent", DefaultUserAgent);
                if ( headers!=null)
                {
                    foreach (KeyValuePair<string, string> keyValuePair in headers)
                    {
                        httpClient.DefaultRequestHeaders.Add(keyValuePair.Key, keyValuePair.Value);
                    }
                }
                // 设置请求头
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                // The hook runs after the default headers are set and before serialization, so it
                // can change both the client headers and the model being sent.
                if (beforeRequest != null)
                {
                    beforeRequest(httpClient, model);
                }

                var reqMessage = ConvertUtil.SerializeObject(model);
                // Started just before sending, so ExecuteTime covers the network round trip and
                // reading the body but not the setup; if an exception happens earlier, the finally
                // reports 0.
                sw.Start();
               responseMessage = httpClient.PostAsync(url, new StringContent(reqMessage, Encoding.UTF8,"application/json")).ConfigureAwait(false).GetAwaiter().GetResult();
                if (responseMessage?.StatusCode == HttpStatusCode.BadRequest ||
                    responseMessage?.StatusCode == HttpStatusCode.InternalServerError ||
                    responseMessage?.StatusCode == HttpStatusCode.BadGateway)
                {
                    // The reason phrase is preferred, and the body is used only when the phrase is
                    // null; Trace gets the body for now, but the catch later replaces it with the
                    // stack trace.
                    error = responseMessage?.ReasonPhrase?? responseMessage?.Content.ReadAsStringAsync().Result;
                    httpRequsetResult.Trace  =responseMessage?.Content.ReadAsStringAsync().Result;
                }
                // Throws HttpRequestException for any non-2xx status, so endRequest runs only for
                // successful responses.
                responseMessage?.EnsureSuccessStatusCode();
                if (endRequest != null)
                {
                    endRequest(httpClient, responseMessage);
                }
                var responseData = responseMessage?.Content.ReadAsStringAsync().Result;
                // Any 2xx response is reported as 200, for example 201 or 204.
                httpRequsetResult.HttpStatus = 200;
                httpRequsetResult.Result= responseData;
            }
            catch (HttpRequestException ex)
            {
                // For a failure raised by EnsureSuccessStatusCode, error already holds the reason
                // phrase, so this prefix and message follow it.
                error = error + "HTTP请求失败：" + ex.Message;
                bool handled = false;
                // The status is chosen by searching the nested HttpRequestException's message
                // text: one containing "502" gives 502 with ERROR, one containing "504" gives 504
                // with WARN.
                if (ex.InnerException is AggregateException)
                {
                    var ex2 = ex.InnerException.InnerException as System.Net.Http.HttpRequestException;
                    if (ex2 != null)
                    {
                        if (ex2.Message.Contains("502"))
                        {
                            httpRequsetResult.HttpStatus = 502;
                            httpRequsetResult.LogLevel = "ERROR";
                        }
                        else if (ex2.Message.Contains("504"))
                        {
                            httpRequsetResult.HttpStatus = 504;
                            httpRequsetResult.LogLevel = "WARN";
                        }
                        else
                        {
                            // Otherwise the received status is used, for example 400 for a Bad
                            // Request response, or 902 when no response exists.
                            httpRequsetResult.HttpStatus = responseMessage != null ? Convert.ToInt32(responseMessage?.StatusCode) : 902;
                            httpRequsetResult.LogLevel = "WARN";
                        }
                        error+= ex2 != null ? ex2.Message : null;
                        handled = true;
                    }
                }
                // Reached when there is no nested AggregateException or HttpRequestException.
                // Worked case: a 500 response from EnsureSuccessStatusCode has no inner exception,
                // so it falls to the last branch and gives HttpStatus 500 and WARN, with error set
                // to "Internal Server Error" followed by the prefix and the message.
                if (!handled)
                {
                    var ex1 = ex.InnerException as WebException;
                    if (ex1!=null)
                    {
                        httpRequsetResult.HttpStatus = responseMessage != null ? Convert.ToInt32(responseMessage?.StatusCode) : 902;
                        httpRequsetResult.LogLevel = "WARN";
                        error += ex1 != null ? ex1.Message : null;
                    }
                    else
                    {
                        httpRequsetResult.HttpStatus = responseMessage != null ? Convert.ToInt32(responseMessage?.StatusCode) : 902;
                        httpRequsetResult.LogLevel = "WARN";
                        error += ex.InnerException?.Message;
                    }
                }
                // Replaces the response body that may have been stored in Trace above.
                httpRequsetResult.Trace = ex.StackTrace;
                httpRequsetResult.Error = error;

            }
            catch (TaskCanceledException ex)
            {
                // HttpClient reports an expired Timeout as TaskCanceledException. This catch sits
                // before the general Exception catch, and it never overlaps the
                // HttpRequestException catch above.
                httpRequsetResult.HttpStatus = 901;
                error += string.Format("超时后取消任务：{0},{1}", httpRequsetResult.HttpStatus,ex.Message);
                httpRequsetResult.Trace = ex.StackTrace;
                httpRequsetResult.Error = error;
                httpRequsetResult.LogLevel = "WARN";
            }
            catch (Exception exception)
            {
                // Used for everything else, such as a malformed URL, a rejected header or a
                // failing hook, with up to three messages joined; LogLevel stays null here.
                httpRequsetResult.HttpStatus = 900;
                error = error + "HTTP请求出错：" + exception.Message;
                if (exception.InnerException != null)
                {
                    error = error + exception.InnerException.Message;
                    if (exception.InnerException.InnerException != null)
                    {
                        error = error + exception.InnerException.InnerException.Message;
                    }
                }
                httpRequsetResult.Trace = exception.StackTrace;
                httpRequsetResult.Error = error;
            }
            finally
            {
                sw.Stop();
                // Elapsed time in whole milliseconds, stored as a string.
                httpRequsetResult.ExecuteTime = sw.ElapsedMilliseconds.ToString();
            }
            return httpRequsetResult;
        }



        /// <summary>
        /// Post请求(提交表单键值对)
        /// </summary>
        /// <param name="url"></param>
        /// <param name="parameters">Post参数(表单)</param>
        /// <param name="headers">设置请求头</param>
        /// <param name="timeout">超时时间(默认60s)</param>
        /// <returns></returns>
        public static string PostForm(string url, Dictionary<string, object> parameters, out string error, Dictionary<string, string> headers = null, int timeout = 60000)
        {
            error = string.Empty;
            
            Stopwatch sw = new Stopwatch();
            sw.Start();

            try
            {
                HttpWebRequest request = null;
                // Only the https branch sets the global certificate, connection and TLS options
                // before creating the request; both branches create the request the same way.
                if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
                {
                    ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
                    ServicePointManager.DefaultConnectionLimit = 512;
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                    // For a scheme that does not yield an HttpWebRequest, the cast gives null and
                    // the next use of request throws, which the catch turns into an empty result.
                    request = WebRequest.Create(url) as HttpWebRequest;
                }
                else
                {
                    request = WebRequest.Create(url) as HttpWebRequest;

                }
                if (headers != null)
                {
                    foreach (KeyValuePair<string, string> keyValuePair in headers)
                    {
                        // Caller headers go first; unlike PostJson, the token below is added
                        // whether or not the caller sent an access-token.
                        request.Headers.Add(keyValuePair.Key, keyValuePair.Value);
                    }
                }

                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                request.UserAgent = DefaultUserAgent;
                // Sends Connection: close, so every call opens a new connection.
                request.KeepAlive = false;
                if (AppBaseConfig.Instance.LoginInfo != null && !string.IsNullOrEmpty(AppBaseConfig.Instance.LoginInfo.token))
                {
                    request.Headers.Add("access-token", AppBaseConfig.Instance.LoginInfo.token);
                }
                // Milliseconds; it applies to getting the request stream and to GetResponse.
                request.Timeout = timeout;
                // With null or empty parameters, the POST is sent with no body.
                if (parameters != null && parameters.Count > 0)
                {
                    StringBuilder sb = new StringBuilder();
                    int i = 0;
                    // i is only ever raised to 1 and acts as a first-item flag. Example: {a=1,
                    // b=2} becomes "a=1&b=2", with values written unencoded through their
                    // ToString.
                    foreach (string key in parameters.Keys)
                    {
                        if (i > 0)
                        {
                            sb.AppendFormat("&{0}={1}", key, parameters[key]);
                        }
                        else
                        {
                            sb.AppendFormat("{0}={1}", key, parameters[key]);
                            i++;
                        }
                    }
                    byte[] postBytes = Encoding.UTF8.GetBytes(sb.ToString());
                    using (Stream reqStream = request.GetRequestStream())
                    {
                        reqStream.Write(postBytes, 0, postBytes.Length);
                    }
                }
                // GetResponse throws WebException for a non-2xx status, so such responses reach
                // the catch and yield an empty string.
                using (Stream stream = request.GetResponse().GetResponseStream())
                {
                    sw.Stop();
                    if (stream != null)
                    {
                        // Decodes the whole body as UTF-8, whatever charset the response declares.
                        return new StreamReader(stream, Encoding.UTF8).ReadToEnd();
                    }
                    return string.Empty;
                }
            }
            catch (Exception exception)
            {
                // Assigns rather than appends, then adds up to two inner messages, each ending in
                // ";".
                error = exception.Message + ";";
                if (exception.InnerException != null)
                {
                    error = error + exception.InnerException.Message + ";";
                    if (exception.InnerException.InnerException != null)
                    {
                        error = error + exception.InnerException.InnerException.Message + ";";
                    }
                }
                return string.Empty;
            }
            finally
            {
                sw.Stop();
            }
        }



        public static HttpRequsetResult<bool> DownloadFile(string url, string localPath)
        {
            string error = string.Empty;
            HttpRequsetResult<bool> httpRequsetResult=new HttpRequsetResult<bool>();
            Stopwatch sw = new Stopwatch();
            HttpResponseMessage responseMessage = null;
            try
            {
                // Creates the target directory and deletes any existing file before the download,
                // so a failed request still leaves an empty or partial file at localPath.
                FileInfo fi = new FileInfo(localPath);
                if (!Directory.Exists(fi.DirectoryName))
                {
                    Directory.CreateDirectory(fi.DirectoryName);
                }
                if (fi.Exists)
                {
                    fi.Delete();
                }

                // 打开网络流
                using (FileStream fs = File.Create(localPath))
                {
                    // A URL whose scheme does not produce an HttpWebRequest skips the transfer,
                    // yet the method still reports 200 and true with an empty file.
                    if (WebRequest.Create(url) is HttpWebRequest httpWebRequest)
                    {
                        httpWebRequest.Method = "GET";
                        // A null Proxy bypasses the system proxy for this request.
                        httpWebRequest.Proxy = null;
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                        // A non-2xx status makes GetResponse throw WebException; that is not an
                        // HttpRequestException, so it lands in the general catch with status 900.
                        if (httpWebRequest.GetResponse() is HttpWebResponse httpWebResponse)
                        {
                            Stream responseStream = httpWebResponse.GetResponseStream();

                            // 定义buffer字节数组，用来存放读取到的内容，并写入本地文件
                            byte[] buffer = new byte[1024];
                            int    size   = 0;

                            // 打开网络流并进行读取，持续的写入本地文件
                            if (responseStream != null)
                            {
                                // Copies the body in 1 KB chunks until Read returns 0 at the end
                                // of the stream.
                                size = responseStream.Read(buffer, 0, buffer.Length);
                                while (size > 0)
                                {
                                    fs.Write(buffer, 0, size);
                                    size = responseStream.Read(buffer, 0, buffer.Length);
                                }

                                responseStream.Close();
                            }

                            httpWebResponse.Close();
                        }
                    }
                }
                // Set only after the whole body has been written to the file.
                httpRequsetResult.HttpStatus = 200;
                httpRequsetResult.Result = true;
            }
            catch (HttpRequestException ex)
            {
                error = error + "HTTP请求失败：" + ex.Message;
                bool handled = false;
                if (ex.InnerException is AggregateException)
                {
                    var ex2 = ex.InnerException.InnerException as System.Net.Http.HttpRequestException;
                    if (ex2 != null)
                    {
                        if (ex2.Message.Contains("502"))
                        {
                            httpRequsetResult.HttpStatus = 502;
                            httpRequsetResult.LogLevel = "ERROR";
                        }
                        else if (ex2.Message.Contains("504"))
                        {
                            httpRequsetResult.HttpStatus = 504;
                            httpRequsetResult.LogLevel = "WARN";
                        }
                        else
                        {
                            httpRequsetResult.HttpStatus = responseMessage != null ? Convert.ToInt32(responseMessage?.StatusCode) : 902;
                            httpRequsetResult.LogLevel = "WARN";
                        }
                        error += ex2 != null ? ex2.Message : null;
                        handled = true;
                    }
                }

                if (!handled)
                {
                    var ex1 = ex.InnerException as WebException;
                    if (ex1 != null)
                    {
                        httpRequsetResult.HttpStatus = responseMessage != null ? Convert.ToInt32(responseMessage?.StatusCode) : 902;
                        httpRequsetResult.LogLevel = "WARN";
                        error += ex1 != null ? ex1.Message : null;
                    }
                    else
                    {
                        httpRequsetResult.HttpStatus = responseMessage != null ? Convert.ToInt32(responseMessage?.StatusCode) : 902;
                        httpRequsetResult.LogLevel = "WARN";
                        error += ex.InnerException?.Message;
                    }
                }
                httpRequsetResult.Trace = ex.StackTrace;
                httpRequsetResult.Error = error;
                httpRequsetResult.Result = false;
            }
            catch (TaskCanceledException ex)
            {
                httpRequsetResult.HttpStatus = 901;
                error += string.Format("超时后取消任务：{0},{1}", httpRequsetResult.HttpStatus, ex.Message);
                httpRequsetResult.Trace = ex.StackTrace;
                httpRequsetResult.Error = error;
                httpRequsetResult.LogLevel = "WARN";
                httpRequsetResult.Result = false;
            }
            catch (Exception exception)
            {
                // Catches WebException from GetResponse as well as file-system errors such as a
                // denied directory or file.
                httpRequsetResult.HttpStatus = 900;
                error = error + "HTTP请求出错：" + exception.Message;
                if (exception.InnerException != null)
                {
                    error = error + exception.InnerException.Message;
                    if (exception.InnerException.InnerException != null)
                    {
                        error = error + exception.InnerException.InnerException.Message;
                    }
                }
                httpRequsetResult.Trace = exception.StackTrace;
                httpRequsetResult.Error = error;
                httpRequsetResult.Result = false;
            }
            finally
            {
                sw.Stop();
                httpRequsetResult.ExecuteTime = sw.ElapsedMilliseconds.ToString();
            }

            return httpRequsetResult;
        }

        public static string UploadFile(string url, string localPath)
        {
            // Wall-clock start, used only for the elapsed time written to the console.
            DateTime tStart = DateTime.Now;
            // Opens the file read-only; a missing file throws here, and the method does not catch
            // it.
            using (FileStream fs = new FileStream(localPath.ToString(), FileMode.Open, FileAccess.Read))
            using (BinaryReader br = new BinaryReader(fs))
            {
                HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(new Uri(url));
                request.Method = "POST";
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                // With write buffering off and chunked transfer on, the file streams out in pieces
                // without a known Content-Length and without being held fully in memory.
                request.AllowWriteStreamBuffering = false;
                // 300000 ms, which is five minutes, for getting the request stream and the
                // response.
                request.Timeout = 300000;
                request.KeepAlive = true;
                request.ProtocolVersion = HttpVersion.Version11;
                // 文件作为表单的 file 项上传
                string boundary = "----" + DateTime.Now.Ticks.ToString("x");
                // The boundary is "----" followed by the current tick count in hex; it must match
                // the delimiters written into the part header and footer.
                request.ContentType = "multipart/form-data; boundary=" + boundary;
                request.SendChunked = true;
                // Opens one form part named "file" that carries the file name taken from
                // localPath, with the blank line that ends the part headers; the footer closes the
                // body with the final "--" delimiter.
                byte[] partHeader = Encoding.UTF8.GetBytes($"--{boundary}\r\nContent-Disposition: form-data; name=\"file\"; filename=\"{Path.GetFileName(localPath)}\"\r\nContent-Type: application/octet-stream\r\n\r\n");
                byte[] partFooter = Encoding.UTF8.GetBytes($"\r\n--{boundary}--\r\n");

                int bufferSize = 4096;
                byte[] buffer = new byte[bufferSize];
                long allReadLength = 0;
                // Reads the first 4096-byte chunk before opening the request stream; the loop
                // below writes each chunk and reads the next until Read returns 0, and
                // allReadLength tallies the bytes sent.
                int contentLength = br.Read(buffer, 0, bufferSize);
                // The write order is part header, then file bytes, then footer, which is the
                // layout multipart/form-data requires.
                Stream s = request.GetRequestStream();
                s.Write(partHeader, 0, partHeader.Length);
                while (contentLength > 0)
                {
                    s.Write(buffer, 0, contentLength);
                    allReadLength = allReadLength + contentLength;
                    contentLength = br.Read(buffer, 0, bufferSize);// 继续读取
                }
                s.Write(partFooter, 0, partFooter.Length);

                s.Flush();
                // Closing the request stream ends the chunked body; GetResponse must come after
                // this.
                s.Close();
                Stream stream = request.GetResponse().GetResponseStream();
                StreamReader reader = new StreamReader(stream);

                TimeSpan tNow = DateTime.Now - tStart;
                // Reads only the first line of the response and prints it with the elapsed
                // seconds.
                string retcode = reader.ReadLine();
                Console.WriteLine("retcode=" + retcode + " 花费时间=" + tNow.TotalSeconds.ToString());
                stream.Close();
                reader.Close();
                // Returns an empty string whenever no exception is thrown; errors, including
                // WebException for a non-2xx status, reach the caller as exceptions.
                return "";
            }
        }
    }

    /// <summary>
    /// Outcome object filled by Post and DownloadFile: HttpStatus is 200 on success, otherwise a
    /// received or parsed HTTP code, 900 for a general exception, 901 for cancellation, or 902 when
    /// no response exists. LogLevel is "ERROR" only in the 502 branch, "WARN" in the other failure
    /// branches, and null on success and in the 900 branch.
    /// </summary>
    public class HttpRequsetResult<T>
    {
        public  T       Result       { get; set; }
        public int HttpStatus { get; set; }
        public string LogLevel { get; set; } 
        public string Error { get; set; }
        public string Trace { get; set; }
        /// <summary>
        /// Elapsed milliseconds as a string, set in each finally block.
        /// </summary>
        public string ExecuteTime { get; set; }

    }
}
