using Galvivel.Windows.BaseModel;
using Galvivel.Windows.SystemLog;
using Newtonsoft.Json.Linq;
using System;
using Xunit;

namespace Galvivel.Windows.Tests
{
    public class SystemLogTests : IDisposable
    {
        private readonly TestHttpServer server = new TestHttpServer();

        public SystemLogTests()
        {
            TestConfig.Apply();
            AppBaseConfig.Instance.LogUrl = server.Url;
            AppBaseConfig.Instance.LoginInfo = new LoginInfoModel { token = "tok-log" };
        }

        public void Dispose() => server.Dispose();

        [Fact]
        public void UploadLog_PostsErrorLogWithPrefixedCode_AndSkipsItsOwnUrl()
        {
            LogHelper.UploadLog(new LogViewModel(GalvivelLogLevel.WARN, "0001000003", "接口出错", "http://gw/x", "{}", "{}", "sid-9", "ApiRequest")).Wait();

            var req = server.Next();
            Assert.Equal("/log/sendAppErrorLog", req.Path);
            Assert.Equal("2.0", req.Headers["protocol-version"]);
            Assert.Equal("tok-log", req.Headers["access-token"]);
            var body = JObject.Parse(req.Body);
            Assert.Equal("WIN" + ProductInfo.GetAppCodeConfig(AppClientType.CloudConsultingRoom).Abbr + "0001000003", (string)body["errCode"]);
            Assert.Equal("warn", (string)body["errLevel"]);
            Assert.Equal("sid-9", (string)body["sid"]);

            // 上报日志接口本身出错时不再上报，避免循环
            LogHelper.UploadLog(new LogViewModel(GalvivelLogLevel.Error, "0001000001", "x", server.Url + "/log/sendAppErrorLog", "", "", "sid-10")).Wait();
            Assert.False(server.Requests.TryTake(out _, 500));
        }

        [Fact]
        public void UploadOperlogLog_PostsOperationLog()
        {
            LogHelper.UploadOperlogLog(new AppLogViewModel { command = "getAppInfo", sid = "s-op" }).Wait();

            var req = server.Next();
            Assert.Equal("/log/sendAppOperlogLog", req.Path);
            Assert.Equal("getAppInfo", (string)JObject.Parse(req.Body)["command"]);
            Assert.Equal("windows", (string)JObject.Parse(req.Body)["sourceType"]);
        }
    }
}
