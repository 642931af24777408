// STAND-IN (gateway): one HttpListener on 127.0.0.1 serving the gateway envelope (HttpParam in, ApiResult out,
// demand/serviceResult encrypted as the client's EncriptUtil does), the log endpoints, the websocket the client's
// WebSocketService opens, and a file host for H5 packages and upgrade files.
using System.IO.Compression;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Galvivel.Gateway.Stub
{
    /// <summary>业务失败：serviceResult.success=false</summary>
    public class BizException : Exception
    {
        public string Code { get; }
        public object Payload { get; }
        public BizException(string code, string message, object data = null) : base(message) { Code = code; Payload = data; }
    }

    /// <summary>网关失败：opFlag=false</summary>
    public class GatewayException : Exception
    {
        public string Code { get; }
        public GatewayException(string code, string message) : base(message) { Code = code; }
    }

    /// <summary>一次接口调用</summary>
    public class Call
    {
        public string Path { get; set; }
        public JToken Demand { get; set; }
        public string Token { get; set; }
        public JObject Account { get; set; }
        public string TerminalId { get; set; }
        public string RemoteIp { get; set; }
        public JObject D => Demand as JObject ?? new JObject();
        public string S(string name) => (string)D[name];
    }

    public partial class Gateway
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, (bool needToken, Func<Call, object> handler)> routes = new Dictionary<string, (bool, Func<Call, object>)>(StringComparer.OrdinalIgnoreCase);
        private readonly List<WebSocket> sockets = new List<WebSocket>();
        private readonly string filesDir;
        public Store Store { get; }
        public string BaseUrl { get; }

        public Gateway(int port, string dataDir, string stateDir)
        {
            BaseUrl = $"http://127.0.0.1:{port}";
            Store = new Store(dataDir, stateDir) { BaseUrl = BaseUrl };
            filesDir = Path.Combine(stateDir, "files");
            listener.Prefixes.Add(BaseUrl + "/");
            RegisterAppClient();
            RegisterAccounts();
            RegisterServices();
            RegisterBroker();
        }

        private void Route(string path, bool needToken, Func<Call, object> handler) => routes[path] = (needToken, handler);

        public void Start()
        {
            BuildPackages();
            StartBroker();
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    var ctx = await listener.GetContextAsync();
                    _ = Task.Run(() => Handle(ctx));
                }
            });
        }

        private async Task Handle(HttpListenerContext ctx)
        {
            var path = ctx.Request.Url.AbsolutePath;
            try
            {
                if (ctx.Request.IsWebSocketRequest)
                {
                    await HandleWebSocket(ctx);
                    return;
                }
                if (ctx.Request.HttpMethod == "PUT" && path.StartsWith("/files/oss/") && !path.Contains(".."))
                {
                    // OSS 替身（stubs/Aliyun.OSS）用签名地址上传对象；签名不校验
                    var file = Path.Combine(filesDir, Uri.UnescapeDataString(path.Substring("/files/".Length)));
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    using (var output = File.Create(file)) await ctx.Request.InputStream.CopyToAsync(output);
                    Write(ctx, 200, "");
                    return;
                }
                if (ctx.Request.HttpMethod == "GET" && path.StartsWith("/files/"))
                {
                    ServeFile(ctx, path.Substring("/files/".Length));
                    return;
                }
                if (path == "/ip")
                {
                    // 替代外网IP查询（ipinfo.io/ip）：返回请求方地址
                    Write(ctx, 200, ctx.Request.RemoteEndPoint?.Address.ToString());
                    return;
                }
                if (path == "/stream/v1/asr")
                {
                    Write(ctx, 200, Speech(ctx));
                    return;
                }
                var body = await new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEndAsync();
                if (path.StartsWith("/insurance"))
                {
                    HandleInsurance(ctx, path, body);
                    return;
                }
                if (path.StartsWith("/log/"))
                {
                    Store.Log($"LOG {path} {body}");
                    Write(ctx, 200, "{\"opFlag\":true}");
                    return;
                }
                if (path == "/stub/push")
                {
                    await Push(body);
                    Write(ctx, 200, "{\"opFlag\":true}");
                    return;
                }
                if (!routes.ContainsKey(path))
                {
                    Write(ctx, 404, "");
                    return;
                }
                var reply = Process(path, JObject.Parse(body), ctx.Request.Headers["access-token"], ctx.Request.RemoteEndPoint?.Address.ToString());
                Write(ctx, 200, reply.ToString(Formatting.None));
            }
            catch (Exception ex)
            {
                Store.Log($"ERROR {path} {ex.Message}");
                Write(ctx, 500, ex.Message);
            }
        }

        private static void Write(HttpListenerContext ctx, int status, string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "application/json; charset=utf-8";
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        /// <summary>
        /// 处理网关报文：解密demand、校验token、调用接口、按请求的加密方式返回serviceResult
        /// </summary>
        public JObject Process(string path, JObject envelope, string token, string remoteIp)
        {
            var sid = (string)envelope["sid"];
            int secretType = (int?)envelope["secretType"] ?? 0;
            var terminalId = (string)envelope["terminalId"];
            try
            {
                var call = new Call { Path = path, Token = token, TerminalId = terminalId, RemoteIp = remoteIp, Demand = Decode(envelope["demand"], secretType, terminalId) };
                var (needToken, handler) = routes[path];
                call.Account = Store.AccountByToken(token);
                if (needToken && call.Account == null)
                {
                    throw new GatewayException("SERGTW1201100003", "token已经过期，请重新登录！");
                }
                JObject serviceResult;
                try
                {
                    var data = handler(call);
                    serviceResult = new JObject { ["success"] = true, ["errorCode"] = null, ["message"] = "", ["innerData"] = data == null ? null : JToken.FromObject(data) };
                }
                catch (BizException ex)
                {
                    serviceResult = new JObject { ["success"] = false, ["errorCode"] = ex.Code, ["message"] = ex.Message, ["innerData"] = ex.Payload == null ? null : JToken.FromObject(ex.Payload) };
                }
                Store.Log($"API {path} sid={sid} secretType={secretType} success={serviceResult["success"]}");
                JToken result = serviceResult;
                if (secretType == 1 || secretType == 2)
                {
                    result = Crypto.AesEncrypt(serviceResult.ToString(Formatting.None), Key(terminalId)?.AesKey ?? throw new GatewayException("SERGTW1301100004", "未找到对称密钥"));
                }
                return new JObject { ["opFlag"] = true, ["errorCode"] = null, ["errorMsg"] = null, ["timestamp"] = DateTimeOffset.Now.ToUnixTimeMilliseconds(), ["sid"] = sid, ["serviceResult"] = result };
            }
            catch (GatewayException ex)
            {
                Store.Log($"API {path} sid={sid} {ex.Code} {ex.Message}");
                return new JObject { ["opFlag"] = false, ["errorCode"] = ex.Code, ["errorMsg"] = ex.Message, ["timestamp"] = DateTimeOffset.Now.ToUnixTimeMilliseconds(), ["sid"] = sid };
            }
        }

        private TerminalKey Key(string terminalId)
        {
            lock (Store.Sync)
            {
                return terminalId != null && Store.State.Keys.TryGetValue(terminalId, out var key) ? key : null;
            }
        }

        private JToken Decode(JToken demand, int secretType, string terminalId)
        {
            if (secretType == 0 || demand == null || demand.Type != JTokenType.String)
            {
                return demand;
            }
            var key = Key(terminalId);
            try
            {
                var plain = secretType == 1 ? Crypto.RsaDecrypt((string)demand, key.PrivateKey) : Crypto.AesDecrypt((string)demand, key.AesKey);
                return JToken.Parse(plain);
            }
            catch (Exception)
            {
                throw secretType == 1 ? new GatewayException("SERGTW1301100003", "公钥解密失败") : new GatewayException("SERGTW1301100004", "对称密钥解密失败");
            }
        }

        /// <summary>
        /// 替代阿里云一句话识别（NLS）：不做语音识别，只报告收到的音频
        /// </summary>
        private string Speech(HttpListenerContext ctx)
        {
            var audio = new MemoryStream();
            ctx.Request.InputStream.CopyTo(audio);
            // The NLS service rejects a request that has no valid token. Here the X-NLS-Token
            // header and the appkey are only logged, so any value passes.
            int sampleRate = int.TryParse(ctx.Request.QueryString["sample_rate"], out var rate) ? rate : 16000;
            // The NLS service returns the recognised words in result. This stub puts a description
            // there instead. Its duration estimate assumes two bytes per sample (bytes ÷ 2 ÷
            // sample rate), so 32000 bytes at the default 16000 Hz reports 1.0 seconds.
            var seconds = audio.Length / 2.0 / sampleRate;
            Store.Log($"ASR token={ctx.Request.Headers["X-NLS-Token"]} appkey={ctx.Request.QueryString["appkey"]} {audio.Length} bytes");
            return new JObject
            {
                ["task_id"] = Guid.NewGuid().ToString("n"),
                ["status"] = 20000000,
                ["message"] = "SUCCESS",
                ["result"] = $"收到{ctx.Request.QueryString["format"]}音频{audio.Length}字节，约{seconds:0.0}秒"
            }.ToString(Formatting.None);
        }

        #region websocket
        private async Task HandleWebSocket(HttpListenerContext ctx)
        {
            var token = ctx.Request.QueryString["accessToken"];
            if (Store.AccountByToken(token) == null)
            {
                Write(ctx, 401, "");
                return;
            }
            var socket = (await ctx.AcceptWebSocketAsync(null)).WebSocket;
            lock (sockets) sockets.Add(socket);
            Store.Log($"WS open terminal={ctx.Request.QueryString["terminalId"]}");
            var buffer = new byte[64 * 1024];
            try
            {
                while (socket.State == WebSocketState.Open)
                {
                    var message = new MemoryStream();
                    WebSocketReceiveResult received;
                    do
                    {
                        received = await socket.ReceiveAsync(buffer, CancellationToken.None);
                        message.Write(buffer, 0, received.Count);
                    } while (!received.EndOfMessage);
                    if (received.MessageType == WebSocketMessageType.Close)
                    {
                        break;
                    }
                    var request = JObject.Parse(Encoding.UTF8.GetString(message.ToArray()));
                    var envelope = JObject.Parse((string)request["body"] ?? "{}");
                    envelope["sid"] = request["sid"];
                    var path = new Uri((string)request["url"]).AbsolutePath;
                    var reply = routes.ContainsKey(path)
                        ? Process(path, envelope, (string)request["token"], ctx.Request.RemoteEndPoint?.Address.ToString())
                        : new JObject { ["opFlag"] = false, ["errorCode"] = "SERGTW0000000404", ["errorMsg"] = "接口不存在", ["sid"] = request["sid"] };
                    await Send(socket, reply.ToString(Formatting.None));
                }
            }
            catch (Exception ex)
            {
                Store.Log($"WS closed {ex.Message}");
            }
            lock (sockets) sockets.Remove(socket);
        }

        private static Task Send(WebSocket socket, string text)
        {
            lock (socket)
            {
                socket.SendAsync(Encoding.UTF8.GetBytes(text), WebSocketMessageType.Text, true, CancellationToken.None).GetAwaiter().GetResult();
            }
            return Task.CompletedTask;
        }

        /// <summary>向所有连接推送服务端消息（如 {"type":"appMsg","data":{...}}）</summary>
        private async Task Push(string serviceResult)
        {
            var message = new JObject { ["forward"] = "down", ["targetType"] = "app", ["sid"] = "push" + Guid.NewGuid().ToString("n"), ["createTime"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), ["serviceResult"] = serviceResult }.ToString(Formatting.None);
            List<WebSocket> open;
            lock (sockets) open = sockets.ToList();
            foreach (var socket in open)
            {
                await Send(socket, message);
            }
            Store.Log($"WS push to {open.Count}: {serviceResult}");
        }
        #endregion

        #region 文件服务
        /// <summary>把 data/h5/{包名}/{版本}/ 打成 files/h5/{包名}/{版本}.zip</summary>
        private void BuildPackages()
        {
            var h5 = Store.DataPath("h5");
            if (!Directory.Exists(h5)) return;
            foreach (var versionDir in Directory.GetDirectories(h5).SelectMany(Directory.GetDirectories))
            {
                var zip = Path.Combine(filesDir, "h5", Path.GetFileName(Path.GetDirectoryName(versionDir)), Path.GetFileName(versionDir) + ".zip");
                Directory.CreateDirectory(Path.GetDirectoryName(zip));
                File.Delete(zip);
                ZipFile.CreateFromDirectory(versionDir, zip);
            }
        }

        public string PackageUrl(string package, string version) => $"{BaseUrl}/files/h5/{package}/{version}.zip";

        public string PackageMd5(string package, string version)
        {
            var zip = Path.Combine(filesDir, "h5", package, version + ".zip");
            return File.Exists(zip) ? Crypto.Md5(File.ReadAllBytes(zip)) : null;
        }

        private void ServeFile(HttpListenerContext ctx, string relative)
        {
            relative = Uri.UnescapeDataString(relative);
            if (relative.Contains(".."))
            {
                Write(ctx, 400, "");
                return;
            }
            if (relative == "upgrade/updateInfo.json")
            {
                Write(ctx, 200, JsonConvert.SerializeObject(UpgradeFiles()));
                return;
            }
            var path = relative.StartsWith("h5/") || relative.StartsWith("oss/") ? Path.Combine(filesDir, relative) : relative.StartsWith("upgrade/") ? Store.DataPath(relative.Split('/')) : Store.DataPath(new[] { "www" }.Concat(relative.Split('/')).ToArray());
            if (!File.Exists(path))
            {
                Write(ctx, 404, "");
                return;
            }
            var bytes = File.ReadAllBytes(path);
            ctx.Response.ContentType = "application/octet-stream";
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        /// <summary>升级文件清单：data/upgrade 下的文件（相对路径、MD5、大小）</summary>
        private List<object> UpgradeFiles()
        {
            var root = Store.DataPath("upgrade");
            if (!Directory.Exists(root)) return new List<object>();
            return Directory.GetFiles(root, "*", SearchOption.AllDirectories)
                .Select(f => (object)new { fileName = Path.GetRelativePath(root, f).Replace('\\', '/'), fileHash = Crypto.Md5(File.ReadAllBytes(f)), fileSize = new FileInfo(f).Length })
                .ToList();
        }
        #endregion
    }
}
