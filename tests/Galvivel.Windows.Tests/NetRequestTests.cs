/*
 * Exercises the request layer against a local TestHttpServer. Each test sets server.Handler to
 * shape replies, calls ApiRequester or HttpUtils, then pulls the recorded requests in order with
 * server.Next() to check headers, query and body. The constructor gives the shared config a fixed
 * app id, token and symmetric key before every test. Dispose turns encryption off and clears the
 * reset-key callback, so settings changed by one test do not carry into the next. Encrypted cases
 * round-trip payloads through GatewayAes with the same Key the client uses.
 */
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.NetRequest;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Galvivel.Windows.Tests
{
    public class NetRequestTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new class instance for every fact, so each test gets its own server and
        /// request queue.
        /// </summary>
        private readonly TestHttpServer server = new TestHttpServer();
        /// <summary>
        /// Must equal config.SymmetricKey so the handler can decrypt what the client sends, and the
        /// client can decrypt what the handler returns.
        /// </summary>
        private const string Key = "0123456789abcdef";

        public class EchoModel
        {
            /// <summary>
            /// Lower-case to match the "name" field inside innerData during deserialization.
            /// </summary>
            public string name { get; set; }
        }

        public NetRequestTests()
        {
            var config = TestConfig.Apply();
            config.AppId = "app-1";
            config.LoginInfo = new LoginInfoModel { token = "tok-1" };
            config.CommunicationEncryption = false;
            config.SymmetricKey = Key;
            // Log posts go to the same server and land in its queue; the retry test skips "/log/"
            // paths so they do not count as calls.
            config.LogUrl = server.Url;
        }

        public void Dispose()
        {
            // Tests that switch encryption on do it through AppBaseConfig.Instance, so it is
            // switched back here.
            AppBaseConfig.Instance.CommunicationEncryption = false;
            AppEvent.ReSetSecretKey = null;
            server.Dispose();
        }

        [Fact]
        public void ApiRequest_PostsEnvelopeWithTokenAndReadsServiceResult()
        {
            // The handler returns a (status, body) pair for every request it receives.
            server.Handler = r => (200, "{\"opFlag\":true,\"sid\":\"s1\",\"serviceResult\":{\"success\":true,\"innerData\":{\"name\":\"李雷\"}}}");

            var result = ApiRequester.ApiRequest<EchoModel, object>(server.Url + "/appClient/App/Echo", new { name = "x" });

            var req = server.Next();
            var body = JObject.Parse(req.Body);
            Assert.Equal("tok-1", req.Headers["access-token"]);
            Assert.StartsWith("pc", (string)body["sid"]);
            // A "pc" prefix plus 32 more characters gives the expected length of 34.
            Assert.Equal(34, ((string)body["sid"]).Length);
            Assert.Equal("app-1", (string)body["terminalId"]);
            // Unencrypted traffic is tagged 0; the encrypted test expects 2.
            Assert.Equal(0, (int)body["secretType"]);
            Assert.Equal("x", (string)body["demand"]["name"]);
            // The client adds manageProductId and productId to the caller's demand fields, both
            // set to the CloudConsultingRoom product id.
            Assert.Equal(ProductInfo.GetProductId(AppClientType.CloudConsultingRoom), (string)body["demand"]["manageProductId"]);
            Assert.Equal((string)body["demand"]["manageProductId"], (string)body["demand"]["productId"]);
            Assert.True(result.Success);
            Assert.Equal("李雷", result.InnerData.name);
        }

        [Fact]
        public void ApiRequest_EncryptsDemandAndDecryptsServiceResult_WhenEncryptionIsOn()
        {
            AppBaseConfig.Instance.CommunicationEncryption = true;
            string demand = null;
            server.Handler = r =>
            {
                // The demand arrives as an encrypted string and is captured for the assertions
                // after the call; serviceResult goes back as an encrypted string rather than a
                // JSON object.
                demand = GatewayAes.Decrypt((string)JObject.Parse(r.Body)["demand"], Key);
                var serviceResult = GatewayAes.Encrypt("{\"success\":true,\"innerData\":{\"name\":\"韩梅梅\"}}", Key);
                return (200, "{\"opFlag\":true,\"serviceResult\":\"" + serviceResult + "\"}");
            };

            var result = ApiRequester.ApiRequest<EchoModel, EchoModel>(server.Url + "/appClient/App/Echo", new EchoModel { name = "x" });

            Assert.Equal(2, (int)JObject.Parse(server.Next().Body)["secretType"]);
            Assert.Equal("x", (string)JObject.Parse(demand)["name"]);
            Assert.Equal("韩梅梅", result.InnerData.name);
        }

        [Fact]
        public void ApiRequest_GatewayErrors_ResetKeyOrReportHttpStatusAndRetry()
        {
            bool? resetArg = null;
            AppEvent.ReSetSecretKey = b => resetArg = b;
            // This gateway error code is expected to trigger ReSetSecretKey with false while the
            // call still fails.
            server.Handler = r => (200, "{\"opFlag\":false,\"errorCode\":\"SERGTW1301100004\",\"errorMsg\":\"签名验证失败\"}");

            var failed = ApiRequester.ApiRequest<EchoModel, object>(server.Url + "/uaapi/x", new { });

            Assert.False(failed.Success);
            Assert.Equal("SERGTW1301100004", failed.ErrorCode);
            Assert.Equal(false, resetArg);

            // 非200：不重试时返回HTTP状态码；retryTime 次内恢复则成功
            int calls = 0;
            // Trace: the call without retry makes calls 1, gets 500 and fails with "500"; the call
            // with retryTime 2 gets 500 at calls 2, then 200 at calls 3, so it succeeds after
            // three non-log calls in all.
            server.Handler = r => r.Path.StartsWith("/log/") ? (200, "") : (++calls <= 2 ? (500, "busy") : (200, "{\"opFlag\":true,\"serviceResult\":{\"success\":true}}"));
            var noRetry = ApiRequester.ApiRequest<EchoModel, object>(server.Url + "/uaapi/y", new { });
            Assert.False(noRetry.Success);
            Assert.Equal("500", noRetry.ErrorCode);

            var retried = ApiRequester.ApiRequest<EchoModel, object>(server.Url + "/uaapi/y", new { }, retryTime: 2);
            Assert.True(retried.Success);
            Assert.Equal(3, calls);
        }

        [Fact]
        public void ApiRequest_WorkerIdAssign_SendsNoToken()
        {
            // For the worker-id assign path, no access-token header is expected.
            server.Handler = r => (200, "{\"opFlag\":true,\"serviceResult\":{\"success\":true,\"innerData\":\"0000000000001\"}}");

            var result = ApiRequester.ApiRequest<string, object>(server.Url + "/lid/workerId/assign", new { });

            Assert.False(server.Next().Headers.ContainsKey("access-token"));
            Assert.Equal("0000000000001", result.InnerData);
        }

        [Fact]
        public void ProxyRequest_RewrapsPageRequestAndEncryptsDemand()
        {
            AppBaseConfig.Instance.CommunicationEncryption = true;
            server.Handler = r => (200, "{\"opFlag\":true,\"serviceResult\":\"" + GatewayAes.Encrypt("{\"success\":true,\"innerData\":{\"n\":1}}", Key) + "\"}");
            // The page already supplies sid, timestamp and demand; ProxyRequest keeps the first
            // two and encrypts only demand.
            var model = new Dictionary<string, object> { { "sid", "pc-page" }, { "timestamp", 1700000000000L }, { "demand", new { q = "药" } } };
            AfterActonArgs after = null;

            // The last callback receives AfterActonArgs, whose result holds the HTTP status as
            // text.
            var result = ApiRequester.ProxyRequest<object>(server.Url + "/mserver/q", model, null, "", 60000, 2, null, a => after = a);

            var body = JObject.Parse(server.Next().Body);
            Assert.Equal("pc-page", (string)body["sid"]);
            Assert.Equal(1700000000000L, (long)body["timestamp"]);
            Assert.Equal("药", (string)JObject.Parse(GatewayAes.Decrypt((string)body["demand"], Key))["q"]);
            Assert.True(result.Flag);
            Assert.Equal(1, (int)((JObject)result.ServiceResult.InnerData)["n"]);
            Assert.Equal("200", after.result);
        }

        [Fact]
        public void HttpUtils_GetPostFormAndDownload()
        {
            // Routes: /missing gives 404, /fail gives 500 with body "boom", and any other path
            // echoes itself.
            server.Handler = r => r.Path == "/missing" ? (404, "") : (r.Path == "/fail" ? (500, "boom") : (200, "ok:" + r.Path));

            Assert.Equal("ok:/g", HttpUtils.Get(server.Url + "/g", new Dictionary<string, object> { { "a", 1 }, { "b", "x" } }, out var error, new Dictionary<string, string> { { "h1", "v1" } }));
            var get = server.Next();
            Assert.Equal("?a=1&b=x", get.Query);
            Assert.Equal("v1", get.Headers["h1"]);
            // On a failing status, Get returns an empty string and the error starts with the
            // response body.
            Assert.Equal("", HttpUtils.Get(server.Url + "/fail", null, out error));
            Assert.StartsWith("boom", error);
            // Takes the /fail request off the queue so the next Next() returns the /p post.
            server.Next();

            Assert.Equal("ok:/p", HttpUtils.PostJson(server.Url + "/p", new Dictionary<string, object> { { "k", "v" } }, out error));
            var post = server.Next();
            Assert.Equal("v", (string)JObject.Parse(post.Body)["k"]);
            // PostJson attaches the login token just as ApiRequest does.
            Assert.Equal("tok-1", post.Headers["access-token"]);

            Assert.Equal("ok:/f", HttpUtils.PostForm(server.Url + "/f", new Dictionary<string, object> { { "a", 1 }, { "b", 2 } }, out error));
            var form = server.Next();
            Assert.Equal("a=1&b=2", form.Body);
            Assert.StartsWith("application/x-www-form-urlencoded", form.ContentType);

            // The random folder does not exist yet, so the successful read below shows that
            // DownloadFile creates it.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("n"), "d.txt");
            var download = HttpUtils.DownloadFile(server.Url + "/d", path);
            Assert.True(download.Result);
            Assert.Equal("ok:/d", File.ReadAllText(path));
            var missing = HttpUtils.DownloadFile(server.Url + "/missing", path);
            Assert.False(missing.Result);
            // A 404 is reported as HttpStatus 900, not as the raw status.
            Assert.Equal(900, missing.HttpStatus);

            // 上传文件：表单（带分隔符）中的 file 项
            var lab = Path.Combine(Path.GetDirectoryName(path), "lab.txt");
            File.WriteAllText(lab, "化验单");
            HttpUtils.UploadFile(server.Url + "/u", lab);
            var upload = server.Next();
            while (upload.Path != "/u") upload = server.Next(); // 下载失败时的重试请求
            // The boundary is read from Content-Type so the exact multipart body can be rebuilt:
            // one part named "file", carrying the original file name and an octet-stream type.
            var boundary = upload.ContentType.Split(new[] { "boundary=" }, StringSplitOptions.None)[1];
            Assert.Equal($"--{boundary}\r\nContent-Disposition: form-data; name=\"file\"; filename=\"lab.txt\"\r\nContent-Type: application/octet-stream\r\n\r\n化验单\r\n--{boundary}--\r\n", upload.Body);
        }
    }
}
