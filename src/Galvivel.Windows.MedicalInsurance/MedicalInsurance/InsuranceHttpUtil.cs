/*
 * Wraps the medical-insurance HTTP calls in static helpers that block until the reply arrives and
 * catch every exception from the request. Each method builds its own HttpClient, copies the
 * caller's headers onto it, and sends one GET, JSON POST, form POST or multipart upload. It then
 * turns the reply into an InsuranceOutput envelope, or an ElectronicPrescriptionOutput for
 * prescriptions. JSON replies are parsed through ConvertUtil, while PostInsurenceData and
 * DownloadInsuranceFile can instead stream a binary reply to disk and return its path. Failures
 * are written to the shared class logger and reported as a negative infcode or success = false
 * rather than thrown.
 */
using Galvivel.Windows.Common;
using Newtonsoft.Json;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace Galvivel.Windows.MedicalInsurance.MedicalInsurance
{
    public static class InsuranceHttpUtil
    {
        /// <summary>
        /// One logger for the whole class; every method's catch block writes to it, so failure
        /// details end up in the log while callers see only the envelope.
        /// </summary>
        private static readonly NLog.ILogger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// GET 获取医保数据
        /// </summary>
        /// <typeparam name="T">返回结果对象类型</typeparam>
        /// <param name="url">医保URL</param>
        /// <param name="headers">HTTP请求头</param>
        /// <param name="timeout">超时时间，单位：秒， 默认60</param>
        /// <returns></returns>
        public static InsuranceOutput<T> GetInsurenceData<T>(string url, Dictionary<string, string> headers = null, int timeout = 60) where T : class
        {
            // Stays null when the reply body is empty, so a successful call can return null
            // instead of an envelope.
            InsuranceOutput<T> insuranceOutput = null;
            try
            {
                HttpClientHandler handler = new HttpClientHandler
                {
                    AutomaticDecompression = DecompressionMethods.GZip
                };
                // A fresh client per call, disposed at the end, so headers added to
                // DefaultRequestHeaders affect only this one request.
                using (HttpClient httpClient = new HttpClient(handler))
                {
                    // The timeout argument is in seconds; the default 60 gives a 60-second limit,
                    // and going over it throws into the catch block.
                    httpClient.Timeout = TimeSpan.FromSeconds(timeout);
                    if (headers != null)
                        foreach (var kv in headers)
                        {
                            httpClient.DefaultRequestHeaders.Add(kv.Key, kv.Value);
                        }
                    // Blocks the calling thread on the task's Result until the reply is in.
                    HttpResponseMessage response = httpClient.GetAsync(url).Result;
                    // Any non-2xx status throws here, so the caller gets the generic failure
                    // envelope rather than the server's body.
                    response.EnsureSuccessStatusCode();
                    var result = response.Content.ReadAsStringAsync().Result;
                    if (!string.IsNullOrEmpty(result))
                    {
                        insuranceOutput = ConvertUtil.DeserializeJsonToObject<InsuranceOutput<T>>(result);
                    }
                    return insuranceOutput;
                }
            }
            catch (Exception e)
            {
                logger.Error(e.Message );
                // Every failure collapses to infcode -1 with a fixed message; the exception text
                // goes only to the log.
                return new InsuranceOutput<T>() { infcode = -1, err_msg = "医保接口调用失败" };
            }
        }

        /// <summary>
        /// POST 获取医保数据
        /// </summary>
        /// <typeparam name="TResult">返回的结果对象类型</typeparam>
        /// <typeparam name="TInput">传入的数据对象类型</typeparam>
        /// <param name="url">医保URL</param>
        /// <param name="headers">HTTP请求头</param>
        /// <param name="timeout">超时时间，单位：秒， 默认60</param>
        /// <returns></returns>
        public static InsuranceOutput<TResult> PostInsurenceData<TResult, TInput>(string url, TInput model,
            Dictionary<string, string> headers = null, int timeout = 60)
        {
            InsuranceOutput<TResult> insuranceOutput = null;
            // Default code for failures with no error status, such as a timeout or a refused
            // connection; the lines below raise it to -903 or -905 when the server answers with an
            // error status.
            int errcode = -901;
            try
            {
                HttpClientHandler handler = new HttpClientHandler
                {
                    AutomaticDecompression = DecompressionMethods.GZip
                };
                using (HttpClient httpClient = new HttpClient(handler))
                {
                    // Asks the server for JSON; the caller's headers are added after this.
                    httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    httpClient.Timeout = TimeSpan.FromSeconds(timeout);
                    if (headers != null)
                        foreach (var kv in headers)
                        {
                            httpClient.DefaultRequestHeaders.Add(kv.Key, kv.Value);
                        }

                    StringContent data;
                    if (model != null)
                    {
                        data = new StringContent(ConvertUtil.SerializeObjectNullToEmpty(model), Encoding.UTF8, "application/json");
                    }
                    else
                    {
                        // A null model still sends a serialized bare object, so the request always
                        // carries a JSON body.
                        data = new StringContent(ConvertUtil.SerializeObjectNullToEmpty(new System.Object()), Encoding.UTF8, "application/json");
                    }

                    HttpResponseMessage response = httpClient.PostAsync(url, data).Result;
                    // Maps the status to its number so it can be bucketed: for example, 404 sets
                    // errcode -903, 503 sets -905, and 200 leaves -901.
                    int httpCode = Convert.ToInt32(response.StatusCode);
                    if (httpCode >= 300 && httpCode <= 499)
                    {
                        errcode = -903;
                    }else if (httpCode >=500 && httpCode <=599)
                    {
                        errcode = -905;
                    }

                    // Throws for any non-2xx status; the catch then returns the code chosen above,
                    // so a 404 reply comes back as infcode -903.
                    response.EnsureSuccessStatusCode();

                    // Binary replies are written to disk instead of being parsed as JSON.
                    if (IsFileResponse(response))
                    {
                        // Only works when model is an InsuranceInput<object> whose input has
                        // fsDownloadIn.saveFileName; the members are looked up at run time, so any
                        // other shape throws and is reported with errcode -901.
                        dynamic name2 = ((object)model as InsuranceInput<object>).input;
                        // A relative file name from the request is placed under the process's
                        // current directory, while Path.Combine keeps an absolute one as it is.
                        string saveFileName = Path.Combine(Environment.CurrentDirectory, name2.fsDownloadIn.saveFileName.ToString());
                        string dirName = Path.GetDirectoryName(saveFileName);
                        // Creates any missing folders in the path so File.Create does not fail on
                        // a nested name.
                        if (!Directory.Exists(dirName))
                        {
                            Directory.CreateDirectory(dirName);
                        }
                        using (var fileStream = File.Create(saveFileName))
                        using (var contentStream = response.Content.ReadAsStreamAsync().Result)
                        {
                            contentStream.CopyTo(fileStream);
                        }
                        // Success here reports infcode 0 and puts the full saved path in output
                        // instead of parsed data.
                        return new InsuranceOutput<TResult>() { infcode = 0, output = saveFileName, err_msg = "" };
                    }
                    else
                    {
                        // An empty body leaves insuranceOutput null, which is what gets returned.
                        var result = response.Content.ReadAsStringAsync().Result;
                        if (!string.IsNullOrEmpty(result))
                        {
                            insuranceOutput = ConvertUtil.DeserializeJsonToObject<InsuranceOutput<TResult>>(result);
                        }
                        return insuranceOutput;
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error(url+":"+e.Message);
                // err_msg carries the exception message plus the stack trace, with infcode -901,
                // -903 or -905 as set above.
                return new InsuranceOutput<TResult>() { infcode = errcode, err_msg = e.Message+e.StackTrace};
            }
        }

        /// <summary>
        /// Decides whether a reply is a file by its lower-cased media type: for example,
        /// "image/png" or "application/octet-stream" count as files, but "application/json" does
        /// not.
        /// </summary>
        private static bool IsFileResponse(HttpResponseMessage response)
        {
            var contentType = response.Content.Headers.ContentType.MediaType.ToLower();
            logger.Info("contentType:" + contentType);
            return contentType.StartsWith("application/octet-stream") || contentType.Contains("image/") ||
                   contentType.Contains("video/") || contentType.Contains("audio/");
        }

        /// <summary>
        /// POST 表单方式
        /// </summary>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="url"></param>
        /// <param name="formData"></param>
        /// <param name="headers"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public static InsuranceOutput<TResult> PostFormData<TResult>(string url, Dictionary<string, string> formData,
            Dictionary<string, string> headers = null, int timeout = 60) where TResult : class
        {
            try
            {
                HttpClientHandler handler = new HttpClientHandler
                {
                    AutomaticDecompression = DecompressionMethods.GZip
                };
                using (HttpClient httpClient = new HttpClient(handler))
                {
                    httpClient.Timeout = TimeSpan.FromSeconds(timeout);
                    // Sends formData as an application/x-www-form-urlencoded body, and the reply
                    // is parsed straight into TResult rather than into an InsuranceOutput
                    // envelope.
                    var data = new FormUrlEncodedContent(formData);
                    if (headers != null)
                        foreach (var kv in headers)
                        {
                            httpClient.DefaultRequestHeaders.Add(kv.Key, kv.Value);
                        }
                    HttpResponseMessage response = httpClient.PostAsync(url, data).Result;
                    response.EnsureSuccessStatusCode();
                    var result = response.Content.ReadAsStringAsync().Result;
                    TResult res = null;
                    if (!string.IsNullOrEmpty(result))
                    {
                        res = ConvertUtil.DeserializeJsonToObject<TResult>(result);
                    }
                    // The parsed object is wrapped here, so on success infcode keeps its default
                    // 0, and output is null for an empty body.
                    return new InsuranceOutput<TResult>() { output = res };
                }
            }
            catch (Exception e)
            {
                logger.Error("PostFormData出错：" + e.Message + "，" + e.StackTrace);
                // Unlike GetInsurenceData, the exception message is passed back in err_msg.
                return new InsuranceOutput<TResult>() { infcode = -1, err_msg = e.Message };
            }
        }

        /// <summary>
        /// 下载医保文件
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static InsuranceOutput<string> DownloadInsuranceFile<TInput>(string url, string fileName, TInput model, Dictionary<string, string> headers = null, int timeout = 60)
        {
            try
            {
                using (HttpClient httpClient = new HttpClient())
                {
                    httpClient.Timeout = TimeSpan.FromSeconds(timeout);
                    // An empty body is sent when model is null; otherwise the model is serialized
                    // with SerializeObject rather than the NullToEmpty variant used by the other
                    // POSTs.
                    StringContent data = new StringContent("");
                    if (headers != null)
                        foreach (var kv in headers)
                        {
                            httpClient.DefaultRequestHeaders.Add(kv.Key, kv.Value);
                        }
                    if (model != null)
                        data = new StringContent(ConvertUtil.SerializeObject(model), Encoding.UTF8, "application/json");
                    HttpResponseMessage response = httpClient.PostAsync(url, data).Result;

                    // A non-2xx status returns infcode -1 without throwing; on success the whole
                    // body is copied to fileName, overwriting any existing file.
                    if (response.IsSuccessStatusCode)
                    {
                        using (var fileStream = File.Create(fileName))
                        {
                            var contentStream = response.Content.ReadAsStreamAsync().Result;
                            contentStream.CopyTo(fileStream);
                        }
                    }
                    else
                        return new InsuranceOutput<string>() { infcode = -1, err_msg = "医保接口调用失败" };
                    // output holds fileName exactly as it was passed in, relative or not.
                    return new InsuranceOutput<string>() { infcode = 0, output = fileName, err_msg = "" };
                }
            }
            catch (Exception e)
            {
                logger.Error(e.Message);
                return new InsuranceOutput<string>() { infcode = -1, err_msg = "医保接口调用失败" };
            }
        }

        public static InsuranceOutput<TResult> UploadInsuranceFile<TResult, TInput>(string url, string filePath,
            Dictionary<string, string> headers = null, int timeout = 60) where TResult : class
        {
            try
            {
                if (File.Exists(filePath))
                {
                    string fileName = Path.GetFileName(filePath);
                    using (FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                    {
                        // The file goes out as a single multipart part named "file" with its own
                        // file name; the stream stays open until the post finishes because both
                        // are inside this using block.
                        MultipartFormDataContent multipartFormDataContent = new MultipartFormDataContent
                        {
                            { new StreamContent(fileStream, (int)fileStream.Length), "file", fileName }
                        };
                        using (HttpClient httpClient = new HttpClient())
                        {
                            httpClient.Timeout = TimeSpan.FromSeconds(timeout);
                            if (headers != null)
                                foreach (var kv in headers)
                                {
                                    httpClient.DefaultRequestHeaders.Add(kv.Key, kv.Value);
                                }
                            HttpResponseMessage httpResponseMessage =
                                httpClient.PostAsync(url, multipartFormDataContent).Result;
                            // A non-2xx status returns infcode -1; on success the body is parsed
                            // into TResult and wrapped the same way as in PostFormData.
                            if (httpResponseMessage.IsSuccessStatusCode)
                            {
                                string result = httpResponseMessage.Content.ReadAsStringAsync().Result;
                                TResult res = null;
                                if (!string.IsNullOrEmpty(result))
                                {
                                    res = ConvertUtil.DeserializeJsonToObject<TResult>(result);
                                }

                                return new InsuranceOutput<TResult>() { output = res };
                            }
                            else
                                return new InsuranceOutput<TResult>() { infcode = -1, err_msg = "医保接口调用失败" };
                        }
                    }
                }

                // Reached only when the file does not exist, so no request is sent.
                return new InsuranceOutput<TResult>() { infcode = -1, err_msg = "要上传的文件不存在" };
            }
            catch (Exception e)
            {
                logger.Error(e.Message);
                return new InsuranceOutput<TResult>() { infcode = -1, err_msg = "医保接口调用失败" };
            }
        }

        //封装后的 InsuranceHttp方法(医保共用接口)
        /// <summary>
        /// POST 获取医保数据2023
        /// </summary>
        /// <typeparam name="TResult">返回的结果对象类型</typeparam>
        /// <typeparam name="TInput">传入的数据对象类型</typeparam>
        /// <param name="url">医保URL</param>
        /// <param name="headers">HTTP请求头</param>
        /// <param name="timeout">超时时间，单位：秒， 默认60</param>
        /// <returns></returns>
        public static ElectronicPrescriptionOutput<TResult> PostElectronicPrescriptionData<TResult, TInput>(string url, TInput model,
            Dictionary<string, string> headers = null, int timeout = 60)
        {
            // Same request building as PostInsurenceData, but the reply is parsed into
            // ElectronicPrescriptionOutput, with no file handling and no status-based error code.
            ElectronicPrescriptionOutput<TResult> res = null;
            try
            {
                HttpClientHandler handler = new HttpClientHandler
                {
                    AutomaticDecompression = DecompressionMethods.GZip
                };
                using (HttpClient httpClient = new HttpClient(handler))
                {
                    httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    httpClient.Timeout = TimeSpan.FromSeconds(timeout);
                    if (headers != null)
                        foreach (var kv in headers)
                        {
                            httpClient.DefaultRequestHeaders.Add(kv.Key, kv.Value);
                        }

                    StringContent data;
                    if (model != null)
                    {
                        data = new StringContent(ConvertUtil.SerializeObjectNullToEmpty(model), Encoding.UTF8, "application/json");
                    }
                    else
                    {
                        data = new StringContent(ConvertUtil.SerializeObjectNullToEmpty(new System.Object()), Encoding.UTF8, "application/json");
                    }
                    HttpResponseMessage response = httpClient.PostAsync(url, data).Result;
                    response.EnsureSuccessStatusCode();
                    var result = response.Content.ReadAsStringAsync().Result;
                    if (!string.IsNullOrEmpty(result))
                    {
                        res = ConvertUtil.DeserializeJsonToObject<ElectronicPrescriptionOutput<TResult>>(result);
                    }
                    return res;
                }
            }
            catch (Exception e)
            {
                logger.Error(e.Message);
                // Failure is signalled by success = false, with the exception message and stack
                // trace appended to a fixed message.
                return new ElectronicPrescriptionOutput<TResult>()
                {
                    success = false,
                    message = "接口调用失败"+ e.Message + e.StackTrace
                };
            }
        }
    }
}
