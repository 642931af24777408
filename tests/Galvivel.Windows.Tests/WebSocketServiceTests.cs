/*
 * Tests for the WebSocketService singleton, run against a local TestWebSocketServer. The
 * constructor sets the shared test config to point at that server, connects, and then waits for
 * the connection; Dispose closes the socket, clears the static AppEvent handlers and stops the
 * server. One test checks the frame sent for a request, matching the reply by sid, and the timeout
 * path, which it triggers by back-dating a private pending entry. The other test checks how pushed
 * "down" messages are routed to the AppEvent handlers.
 */
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.NetRequest;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using Xunit;

namespace Galvivel.Windows.Tests
{
    public class WebSocketServiceTests : IDisposable
    {
        private readonly TestWebSocketServer server = new TestWebSocketServer();

        public WebSocketServiceTests()
        {
            var config = TestConfig.Apply();
            config.AppId = "app-ws";
            config.LoginInfo = new LoginInfoModel { token = "tok-ws" };
            config.UseWebsocket = true;
            config.CommunicationEncryption = false;
            config.WebSocketUrl = server.Url;
            WebSocketService.Instance.CreateWebSocket();
            // Polls up to 100 times at 100 ms, about ten seconds, and does not fail here; the test
            // asserts IsConnected itself.
            for (int i = 0; i < 100 && !WebSocketService.Instance.IsConnected; i++) Thread.Sleep(100);
        }

        public void Dispose()
        {
            WebSocketService.Instance.CloseWebSocket();
            // The handlers are static, so they are cleared to stop later pushes from reaching this
            // instance's collections.
            AppEvent.AppAdvancedMessage = null;
            AppEvent.AppNoticeH5ServerMessage = null;
            server.Dispose();
        }

        /// <summary>
        /// The protocol-version header and demand.id 7 set here are checked in the sent frame as
        /// protocolVersion and inside body.
        /// </summary>
        private static WebSocketInput Input(string url) => new WebSocketInput
        {
            url = url,
            headers = new Dictionary<string, object> { { "protocol-version", "2.0" } },
            parameters = new Dictionary<string, object> { { "demand", new { id = 7 } } }
        };

        [Fact]
        public void SendMessage_ReplyIsMatchedBySid_AndUnansweredRequestTimesOut()
        {
            Assert.True(WebSocketService.Instance.IsConnected);
            // The connection request line carries the token and AppId set in the constructor.
            Assert.Contains("accessToken=tok-ws&terminalId=app-ws", server.RequestLine);

            var results = new BlockingCollection<(string id, ApiResult<object> result)>();
            // The callback id is built as source type, the number 5 and the sid joined by
            // underscores, giving "Web_5_sid-1".
            Assert.True(WebSocketService.Instance.SendMessage(WebSocketRequestFromType.Web, 5, "sid-1", Input("http://gw.local/mserver/a?x=1"), (id, r) => results.Add((id, (ApiResult<object>)r))));

            var sent = JObject.Parse(server.Next());
            Assert.Equal("up", (string)sent["forward"]);
            Assert.Equal("tok-ws", (string)sent["token"]);
            // Only the query part of the url, "?x=1", goes into param.
            Assert.Equal("?x=1", (string)sent["param"]);
            Assert.Equal("2.0", (string)sent["protocolVersion"]);
            // body is a JSON string inside the frame, so it is parsed again; terminalId is added
            // from AppId.
            var body = JObject.Parse((string)sent["body"]);
            Assert.Equal(7, (int)body["demand"]["id"]);
            Assert.Equal("app-ws", (string)body["terminalId"]);

            // The reply is found by its sid, and opFlag becomes the result's Flag.
            server.Send("{\"opFlag\":true,\"sid\":\"sid-1\",\"serviceResult\":{\"success\":true,\"innerData\":\"done\"}}");
            Assert.True(results.TryTake(out var reply, 10000));
            Assert.Equal("Web_5_sid-1", reply.id);
            Assert.True(reply.result.Flag);
            Assert.Equal("done", reply.result.ServiceResult.InnerData);

            // 60秒无应答的请求由检查线程回调超时
            WebSocketService.Instance.SendMessage(WebSocketRequestFromType.Web, 5, "sid-2", Input("http://gw.local/mserver/b"), (id, r) => results.Add((id, (ApiResult<object>)r)));
            // Takes the second request's frame off the server queue.
            server.Next();
            // Reads the private dicSocketCommands field by name, so renaming that field breaks
            // this test.
            var pending = (ConcurrentDictionary<string, WebSocketRequestFormModel>)typeof(WebSocketService)
                .GetField("dicSocketCommands", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(WebSocketService.Instance);
            // Setting the time 61 seconds back passes the 60-second limit without waiting for it.
            pending["sid-2"].RequestTime = DateTime.Now.AddSeconds(-61);
            Assert.True(results.TryTake(out var timeout, 10000));
            Assert.Equal("Web_5_sid-2", timeout.id);
            Assert.False(timeout.result.Flag);
            // The expected code is "WIN", the CloudConsultingRoom abbreviation and a fixed suffix.
            Assert.Equal("WIN" + ProductInfo.GetAppCodeConfig(AppClientType.CloudConsultingRoom).Abbr + "0013000001", timeout.result.Code);
            // 回调之后才移出待应答列表
            Assert.True(SpinWait.SpinUntil(() => !pending.ContainsKey("sid-2"), 2000));
        }

        [Fact]
        public void ServerPush_AppMsgRaisesAdvancedMessage_OthersGoToH5()
        {
            var advanced = new BlockingCollection<string>();
            var notices = new BlockingCollection<object>();
            AppEvent.AppAdvancedMessage = (type, content, priority) => advanced.Add(type + "|" + content + "|" + priority);
            AppEvent.AppNoticeH5ServerMessage = o => notices.Add(o);

            // serviceResult is itself an escaped JSON string; its appMsg data fields reach the
            // handler as type, content and priority, joined here with "|".
            server.Send("{\"forward\":\"down\",\"serviceResult\":\"{\\\"type\\\":\\\"appMsg\\\",\\\"data\\\":{\\\"msgType\\\":\\\"1\\\",\\\"msgContent\\\":\\\"停诊通知\\\",\\\"msgPriority\\\":\\\"2\\\"}}\"}");
            Assert.True(advanced.TryTake(out var msg, 10000));
            Assert.Equal("1|停诊通知|2", msg);

            // A type other than appMsg goes to the H5 handler instead, and the test checks that
            // its payload serializes with code "2000".
            server.Send("{\"forward\":\"down\",\"sid\":\"p1\",\"serviceResult\":\"{\\\"type\\\":\\\"order\\\"}\"}");
            Assert.True(notices.TryTake(out var notice, 10000));
            Assert.Contains("\"code\":\"2000\"", Newtonsoft.Json.JsonConvert.SerializeObject(notice));
        }
    }
}
