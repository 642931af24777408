/*
 * Sends the upgrader's HTTP calls and turns every failure into a logged fallback value, never an
 * exception. PostWebRequest wraps the business input in an envelope with a fresh session id and a
 * millisecond timestamp, writes it as UTF-8 JSON and deserialises the reply into TResult.
 * GetWebRequestString appends escaped query parameters and returns the raw reply text. Both build
 * their request through CreateRequest, which sets the method, timeouts and headers, and read it
 * through ReadResponse, which decodes the whole body as UTF-8.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace Galvivel.Windows.Upgrade.Utils
{
    /// <summary>
    /// 升级程序的http请求
    /// </summary>
    public static class HttpUtils
    {
        /// <summary>
        /// POST网关接口：请求参数按网关报文 {sid, timestamp, demand, secretType:0} 发送（明文），响应JSON反序列化为 TResult；
        /// 请求失败时返回 new TResult()（其 Flag 为 false）
        /// </summary>
        /// <param name="url">接口全路径</param>
        /// <param name="input">业务参数（demand）</param>
        /// <param name="headers">请求头</param>
        /// <param name="timeout">超时时间，单位毫秒</param>
        public static TResult PostWebRequest<TResult, TInput>(string url, TInput input, Dictionary<string, string> headers, int timeout = 30000)
            where TResult : class, new()
        {
            try
            {
                // The "N" format gives 32 hex digits without hyphens, so sid is "pc" plus those
                // digits and differs on every call. The timestamp is Unix time in milliseconds.
                var body = JsonConvert.SerializeObject(new
                {
                    sid = "pc" + Guid.NewGuid().ToString("N"),
                    timestamp = DateTimeOffset.Now.ToUnixTimeMilliseconds(),
                    demand = input,
                    secretType = 0
                });
                var request = CreateRequest(url, "POST", headers, timeout);
                request.ContentType = "application/json;charset=utf-8";
                var bytes = Encoding.UTF8.GetBytes(body);
                // The body has to be written and the stream disposed before ReadResponse calls
                // GetResponse, or the request is sent incomplete.
                using (var stream = request.GetRequestStream())
                {
                    stream.Write(bytes, 0, bytes.Length);
                }
                var json = ReadResponse(request);
                LogUtil.WriteLog("响应：" + json);
                // DeserializeObject returns null for a body such as "null", so the ?? keeps
                // callers from ever receiving null.
                return JsonConvert.DeserializeObject<TResult>(json) ?? new TResult();
            }
            catch (Exception ex)
            {
                // Reached for connection errors, timeouts, error status codes and unreadable JSON
                // alike, so the caller can only tell failure by its fallback result.
                LogUtil.WriteLog("请求失败：" + url + "，" + ex.Message);
                return new TResult();
            }
        }

        /// <summary>
        /// GET请求，返回响应文本；失败时返回空字符串
        /// </summary>
        /// <param name="url">地址</param>
        /// <param name="parameters">查询参数</param>
        /// <param name="headers">请求头</param>
        /// <param name="timeout">超时时间，单位毫秒</param>
        public static string GetWebRequestString(string url, Dictionary<string, string> parameters, Dictionary<string, string> headers, int timeout)
        {
            try
            {
                if (parameters != null && parameters.Count > 0)
                {
                    url += (url.Contains("?") ? "&" : "?") + string.Join("&", parameters.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value ?? "")));
                }
                return ReadResponse(CreateRequest(url, "GET", headers, timeout));
            }
            catch (Exception ex)
            {
                LogUtil.WriteLog("请求失败：" + url + "，" + ex.Message);
                return string.Empty;
            }
        }

        private static HttpWebRequest CreateRequest(string url, string method, Dictionary<string, string> headers, int timeout)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method;
            // With no proxy, the request connects directly and ignores the system proxy settings.
            request.Proxy = null;
            request.Timeout = timeout;
            // Timeout bounds getting the request stream and the response. ReadWriteTimeout bounds
            // each read or write on those streams.
            request.ReadWriteTimeout = timeout;
            if (headers != null)
            {
                foreach (var header in headers)
                {
                    // The indexer adds or replaces a header. HttpWebRequest throws for restricted
                    // headers such as Content-Type, and the callers' catch turns that into a
                    // fallback result.
                    request.Headers[header.Key] = header.Value;
                }
            }
            return request;
        }

        private static string ReadResponse(HttpWebRequest request)
        {
            // GetResponse throws WebException for error status codes, so only successful replies
            // reach the reader.
            using (var response = (HttpWebResponse)request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
