/*
 * Sends JSON bodies by HTTP POST and returns the response text, using clients from an
 * IHttpClientFactory built once in the static constructor. That constructor also sets process-wide
 * ServicePointManager options (TLS 1.2, connection limit, DNS refresh, certificate check) and
 * builds the User-Agent from AppBaseConfig. PostAsync reapplies several of those settings before
 * each request. Every failure is turned into an empty string result.
 */
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Galvivel.Windows.BaseModel;
class LogApiService
{
    private static readonly string DefaultUserAgent;
    static LogApiService()
    {
        // A separate service collection is built here only to obtain a factory for HTTP clients.
        httpClientFactory = new ServiceCollection().AddHttpClient().BuildServiceProvider().GetService<IHttpClientFactory>();
        System.Net.ServicePointManager.DnsRefreshTimeout = 60000;
        System.Net.ServicePointManager.DefaultConnectionLimit = 512;
        System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12; // 重置安全协议为 Tls1.2

        System.Net.ServicePointManager.DefaultConnectionLimit = 512;

        System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(CheckValidationResult);

        // 设置默认的请求头信息：User-Agent
        DefaultUserAgent = $"{AppBaseConfig.Instance.UserAgent} {AppBaseConfig.Instance.Version}";
    }
    private static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, System.Net.Security.SslPolicyErrors errors)
    {
        // Accepts a server certificate only when the platform reported no policy errors, such as a
        // name mismatch or a broken chain.
        return errors == System.Net.Security.SslPolicyErrors.None;
    }
    public static async Task<string> PostAsync(string url, string jsonContent, Dictionary<string, string> headers = null)
    {
        try
        {
            var uri = new Uri(url);
            // The host is used as the client name, and each call gets a new HttpClient instance,
            // so the headers added below apply to this request only.
            var client = httpClientFactory.CreateClient(uri.Host);
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12; // 重置安全协议为 Tls1.2
            System.Net.ServicePointManager.DefaultConnectionLimit = 512;
            System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(CheckValidationResult);
            // Each request has six seconds; a timeout surfaces as an exception and so as an empty
            // result.
            client.Timeout = TimeSpan.FromMilliseconds(6000);
            client.DefaultRequestHeaders.Add("User-Agent", DefaultUserAgent);
            if (headers != null)
            {
                foreach (var item in headers)
                {
                    client.DefaultRequestHeaders.Add(item.Key, item.Value);
                }
            }

            client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
            var content = new StringContent(jsonContent, Encoding.UTF8, "application/json");
            var res = await client.PostAsync(url, content);
            // A non-success status throws here, so callers get "" rather than the error body.
            res.EnsureSuccessStatusCode();
            var result = await res.Content.ReadAsStringAsync();
            return result;
        }
        catch (Exception)
        {
            return "";
        }
    }

    private static readonly IHttpClientFactory httpClientFactory;
}
