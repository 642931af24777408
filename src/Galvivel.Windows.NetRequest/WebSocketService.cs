/*
 * Keeps one websocket connection that carries API requests as JSON envelopes and routes each reply
 * back to its caller by sid. CreateWebSocket opens the connection and, if it starts, launches a
 * background loop. SendMessage builds the envelope through ConvertToWebSocketInputParameter, which
 * also records the pending request in dicSocketCommands under its sid. OnMessageReceived either
 * passes server pushes to app events, or takes the matching pending request out of the dictionary,
 * decodes and decrypts the reply, and invokes its callback. The background loop fails requests
 * that get no reply within 60 seconds, and every failure path reports through UploadErrorLog.
 */
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.Common.Winform;
using Galvivel.Windows.SystemLog;
using Newtonsoft.Json;
using NLog;
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Galvivel.Windows.NetRequest
{
    /// <summary>
    /// Usually reached through Instance, but the constructor is public, so any extra instance gets
    /// its own connection, pending-request dictionary and timeout thread.
    /// </summary>
    public class WebSocketService
    {
        /// <summary>
        /// Local NLog logger for exceptions; business failures are reported separately through
        /// UploadErrorLog and LogHelper.
        /// </summary>
        protected ILogger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Assigned only in CreateWebSocket; IsConnected reports false and StopCheckConnection does
        /// nothing while it is null.
        /// </summary>
        private WebSocketUtil ws = null;

        /// <summary>
        /// Pending requests keyed by sid: added when a request is built, removed by the first of
        /// reply or timeout; TryAdd keeps the existing entry when a sid is already pending, so the
        /// reply then goes to the first callback.
        /// </summary>
        private readonly ConcurrentDictionary<string, WebSocketRequestFormModel> dicSocketCommands = new ConcurrentDictionary<string, WebSocketRequestFormModel>();

        /// <summary>
        /// Invoked with a null-conditional call after each reply or timeout, so nothing happens
        /// while it is null.
        /// </summary>
        private Action<AfterActonArgs> afterActon = null;

        /// <summary>
        /// Timeout poller, started only after the connection starts and stopped in CloseWebSocket.
        /// </summary>
        private Thread _thread = null;

        private static WebSocketService instance;

        /// <summary>
        /// Double-checked lock on syncObject, so concurrent first callers share one instance;
        /// syncObject is a static readonly field, so it is initialised before this getter can run.
        /// </summary>
        public static WebSocketService Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (syncObject)
                    {
                        if (instance == null)
                        {
                            instance = new WebSocketService();
                        }
                    }
                }
                return instance;
            }
        }

        public WebSocketService()
        {

        }

        public void CreateWebSocket()
        {
            try
            {
                // All three must hold (a login token, websocket enabled, a configured URL);
                // otherwise the method returns without connecting or logging.
                if (!string.IsNullOrEmpty(AppBaseConfig.Instance.LoginInfo?.token) && AppBaseConfig.Instance.UseWebsocket && !string.IsNullOrEmpty(AppBaseConfig.Instance.WebSocketUrl))
                {
                    // The resulting URL has the form
                    // "<WebSocketUrl>?accessToken=<token>&terminalId=<AppId>", with the token and
                    // AppId appended as they stand.
                    var WsUrl = AppBaseConfig.Instance.WebSocketUrl + "?accessToken=" + AppBaseConfig.Instance.LoginInfo?.token + "&terminalId=" + AppBaseConfig.Instance.AppId;
                    ws = new WebSocketUtil(LidGenerator.UUID());
                    // The handler is attached before Start, so messages arriving as soon as the
                    // connection opens are handled.
                    ws.MessageReceived += OnMessageReceived;
                    if (ws.Start(WsUrl))
                    {
                        // The poller exists only for a started connection; a failed Start leaves
                        // _thread unset and pending requests unchecked.
                        _thread = new Thread(CheckTimeOutRequest);
                        _thread.Start();
                        UploadErrorLog("建立连接成功：" + AppBaseConfig.Instance.WebSocketUrl, "Websocket.CreateWebSocket", "warn", string.Empty);
                    }
                    else
                    {
                        UploadErrorLog("建立连接失败：" + AppBaseConfig.Instance.WebSocketUrl, "Websocket.CreateWebSocket", "warn", string.Empty);
                    }
                }
            }
            catch (Exception ex)
            {
                // Construction or start failures are reported with an explicit code and also
                // written to the local log.
                UploadErrorLog("建立连接时异常：" + ex.Message + ex.StackTrace, "Websocket.CreateWebSocket", "warn", string.Empty, "0013000001");
                _logger.Error(ex, ex.Message);
            }
        }

        /// <summary>
        /// 关闭websocket
        /// </summary>
        public void CloseWebSocket()
        {
            try
            {
                if (ws != null)
                {
                    // The connection is disposed first, then the poller is aborted, ending its
                    // endless loop.
                    ws.Dispose();
                }
                if (_thread != null)
                {
                    _thread?.Abort();
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, ex.Message);
            }
        }

        public void StopCheckConnection()
        {
            try
            {
                if (ws != null)
                {
                    // Delegates to the connection's own check stopping; the reply handler calls
                    // this before asking the user to log in again.
                    ws.StopCheckConnection();
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, ex.Message);
            }
        }

        /// <summary>
        /// 是否连接中
        /// </summary>
        public bool IsConnected
        {
            get
            {
                if (ws == null)
                {
                    return false;
                }
                else
                {
                    return ws.IsConnected;
                }
            }
        }

        /// <summary>
        /// 发送消息
        /// </summary>
        public bool SendMessage(WebSocketRequestFromType type, long fromJsId, string sid, WebSocketInput input, Action<string, object> callBack)
        {
            try
            {
                // A false return means nothing was sent; the logged text describes this case as
                // falling back to HTTP.
                if (ws.IsConnected)
                {
                    // Building the envelope registers the pending entry first, so if it comes back
                    // empty the entry stays until the poller times it out and calls the callback.
                    var param = ConvertToWebSocketInputParameter(type, fromJsId, sid, input, callBack);
                    if (!string.IsNullOrEmpty(param))
                    {
                        ws.SendMessage(param);
                        return true;
                    }
                    else
                    {
                        UploadErrorLog("请求参数为空：" + JsonConvert.SerializeObject(input), "Websocket.SendMessage", "error", sid, "0013000001");
                    }
                }
                else
                {
                    UploadErrorLog("发请求时websocket未在连接状态，降级为http发送请求", "Websocket.SendMessage", "warn", sid, "0013000001");
                    return false;
                }
            }
            catch (Exception ex)
            {
                UploadErrorLog("发请求时异常：" + ex.Message + ex.StackTrace + "，入参：" + JsonConvert.SerializeObject(input), "Websocket.SendMessage", "warn", sid, "0013000001");
                _logger.Error(ex, ex.Message);
            }
            // Also reached after an empty envelope or an exception, so true means only that the
            // text was handed to the connection.
            return false;
        }

        private string ConvertToWebSocketInputParameter(WebSocketRequestFromType type, long fromJsId, string sid, WebSocketInput input, Action<string, object> callBack)
        {
            // The Id is later passed to the callback; for example, type X, fromJsId 7 and sid
            // "abc" give "X_7_abc".
            dicSocketCommands.TryAdd(sid, new WebSocketRequestFormModel($"{type}_{fromJsId}_{sid}", input, callBack));
            // Envelope defaults are direction "up" and version "2.0"; the gateway entries below
            // may override the version.
            var paramObj = new WebSocketParam()
            {
                forward = "up",
                token = AppBaseConfig.Instance.LoginInfo?.token,
                method = input.method,
                contentType = input.contentType,
                sid = sid,
                url = input.url,
                version = "2.0"
            };

            var uri = new Uri(input.url);
            paramObj.param = uri.Query ?? string.Empty;

            // The gateway dictionary is optional; comparing with true treats a null dictionary as
            // having no entry.
            if (input?.gateway?.TryGetValue("version", out var gwVersion) == true)
            {
                paramObj.version = gwVersion.ToString();
            }

            if (input?.gateway?.TryGetValue("scheme", out var scheme) == true)
            {
                paramObj.scheme = scheme.ToString();
            }

            // Headers are read without a null check, so input.headers must be set.
            if (input.headers.TryGetValue("protocol-version", out var protocolversion))
            {
                paramObj.protocolVersion = protocolversion.ToString();
            }
            if (input.headers.TryGetValue("module-code", out var modulecode))
            {
                paramObj.moduleCode = modulecode.ToString();
            }
            // Null parameters produce an empty envelope, which SendMessage logs as an empty
            // request and does not send.
            if (input?.parameters == null)
            {
                return string.Empty;
            }
            var str = JsonConvert.SerializeObject(input.parameters);
            var parameters = input?.parameters;

            //添加终端参数
            if (parameters.ContainsKey("terminalId"))
            {
                // The terminal id is always the current AppId, replacing any caller-supplied
                // value.
                parameters["terminalId"] = AppBaseConfig.Instance?.AppId;
            }
            else
            {
                parameters.Add("terminalId", AppBaseConfig.Instance?.AppId);
            }

            // Secret type comes from the request parameters but is forced to 0 when communication
            // encryption is off; 1 means RSA with PublicKey, 2 means AES with SymmetricKey, and
            // any other value leaves "demand" unencrypted.
            var appSecretType = 0;
            if (parameters.ContainsKey("appSecretType"))
            {
                appSecretType = Convert.ToInt32(parameters["appSecretType"]);
            }

            if (!AppBaseConfig.Instance.CommunicationEncryption)
            {
                appSecretType = 0;
            }
            if (parameters.ContainsKey("demand"))
            {
                if (appSecretType == 1)
                {
                    // The demand value is serialised to JSON before encryption, so the server
                    // receives an encrypted JSON string in place of the object.
                    parameters["demand"] = EncriptUtil.RsaEncryptByKey(JsonConvert.SerializeObject(parameters["demand"]), AppBaseConfig.Instance.PublicKey);
                }
                else if (appSecretType == 2)
                {
                    parameters["demand"] = EncriptUtil.AESEncrypt(JsonConvert.SerializeObject(parameters["demand"]), AppBaseConfig.Instance.SymmetricKey);
                }
            }
            // The effective secret type is written back into the parameters; the reply handler
            // reads "secretType" from the pending request's parameters to choose whether to
            // decrypt.
            if (!parameters.ContainsKey("secretType"))
            {
                parameters.Add("secretType", appSecretType);
            }
            else
            {
                parameters["secretType"] = appSecretType;
            }
            // The body is the parameters serialised to a string and nested inside the serialised
            // envelope.
            paramObj.body = ConvertUtil.SerializeObject(parameters);
            var result = ConvertUtil.SerializeObject(paramObj);
            return result;
        }

        /// <summary>
        /// Runs until CloseWebSocket aborts the thread; with a 5-second sleep, a request is failed
        /// between roughly 60 and 65 seconds after it was recorded.
        /// </summary>
        private void CheckTimeOutRequest()
        {
            while (true)
            {
                Thread.Sleep(5000);
                try
                {
                    // Exceptions are logged at Info level and the loop continues.
                    OnCheckWebSocketRequestTimeout();
                }
                catch (Exception ex)
                {
                    _logger.Info(ex, ex.ToString());
                }
            }
        }

        /// <summary>
        /// The ConcurrentDictionary enumerator tolerates changes during iteration, so removing
        /// timed-out entries inside the loop does not throw.
        /// </summary>
        private void OnCheckWebSocketRequestTimeout()
        {
            try
            {
                var enumerator = dicSocketCommands.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    var item = enumerator.Current;
                    // For example, a request recorded 62 s ago gives 62 seconds, so it times out,
                    // and "62000" (plus any fraction) is logged as the execution time.
                    TimeSpan ts = (DateTime.Now - item.Value.RequestTime);
                    var timespaninfo = ts.TotalMilliseconds.ToString();
                    if (ts.TotalSeconds >= 60)
                    {
                        //记录业务监测点
                        var endDateBusPoint = DateTimeOffset.Now.ToUnixTimeMilliseconds();
                        var afterActonArgs = new AfterActonArgs()
                        {
                            protocolType = "websocket",
                            result = "TIMEOUT",
                            startTime = item.Value.StartTime,
                            endTime = endDateBusPoint,
                            url = item.Value?.Args?.url
                        };
                        // The monitoring hook gets result "TIMEOUT" with the request's start time
                        // and the current Unix milliseconds.
                        afterActon?.Invoke(afterActonArgs);

                        var config = ProductInfo.GetAppCodeConfig(AppBaseConfig.Instance.ClientType);
                        // The result code is "WIN", then the product abbreviation for the client
                        // type, then the fixed suffix; for example, abbreviation "AB" gives
                        // "WINAB0013000001".
                        var retObj = new ApiResult<object>()
                        {
                            Code = "WIN" + config.Abbr + "0013000001",
                            Flag = false,
                            Sid = item.Key,
                            Message = "WebSocket代理请求出错,接口请求超时。"
                        };
                        if (item.Value?.CallBack != null)
                        {
                            // The caller receives a failed result carrying the request's Id, the
                            // same way as for a real reply.
                            item.Value?.CallBack.Invoke(item.Value.Id, retObj);
                        }

                        // Removed after the callback, so a reply arriving later for this sid falls
                        // into the unknown-sid branch of OnMessageReceived.
                        dicSocketCommands.TryRemove(item.Key, out var value);
                        UploadErrorLog("请求60s超时：参数：" + JsonConvert.SerializeObject(item.Value.Args) + ",返回值：" + JsonConvert.SerializeObject(retObj), "Websocket.OnCheckWebSocketRequestTimeout", "warn", item.Key, "0013000001", "", "", "", timespaninfo);
                    }
                }
            }
            catch (Exception ex)
            {
                UploadErrorLog("请求超时方法异常：" + ex.Message + ex.StackTrace, "Websocket.OnCheckWebSocketRequestTimeout", "error", string.Empty, "0013000001");
                _logger.Error(ex, ex.Message);
            }
        }

        /// <summary>
        /// Sorts messages by a plain substring test on the raw text: no "opFlag" but a "forward"
        /// means a server push, and anything else is treated as a reply to a request.
        /// </summary>
        private void OnMessageReceived(string websocketId, string message)
        {
            try
            {
                //系统主动推送过来的消息
                if (!message.Contains("opFlag") && message.Contains("forward"))
                {
                    var jobj = JsonConvert.DeserializeObject<WebSocketDownFormModel<string>>(message);
                    // A push whose serviceResult is empty is dropped silently.
                    if (!string.IsNullOrEmpty(jobj.serviceResult))
                    {
                        dynamic jsonServiceResult = JsonConvert.DeserializeObject<object>(jobj.serviceResult);
                        // "appMsg" pushes raise AppAdvancedMessage with type, content and priority
                        // as strings; any other type is forwarded whole through
                        // AppNoticeH5ServerMessage with code "2000".
                        if (jsonServiceResult.type == "appMsg")
                        {
                            if (jsonServiceResult.data != null)
                            {
                                AppEvent.AppAdvancedMessage?.Invoke(Convert.ToString(jsonServiceResult.data.msgType), Convert.ToString(jsonServiceResult.data.msgContent), Convert.ToString(jsonServiceResult.data.msgPriority));
                            }
                        }
                        else
                        {
                            AppEvent.AppNoticeH5ServerMessage?.Invoke(new
                            {
                                code = "2000",
                                data = jobj
                            });
                        }
                    }
                }
                else
                {
                    WebSocketRequestFormModel req = null;
                    ApiResultEncript respEncrypt = null;
                    // code1 and code2 are assigned on decryption failure and also compared with
                    // server codes below; code3 is the code for all reply errors logged here.
                    var code1 = "0014000003";
                    var code2 = "0014000004";
                    var code3 = "0013000003";
                    dynamic jsonResult = ConvertUtil.DeserializeJsonToObject<object>(message);
                    var sidinfo = string.Empty;
                    // A reply needs a non-empty sid to be matched; without one, only the raw
                    // message is logged.
                    if (jsonResult != null && !string.IsNullOrEmpty(Convert.ToString(jsonResult.sid)))
                    {
                        string sid = Convert.ToString(jsonResult.sid);
                        if (dicSocketCommands.TryGetValue(sid, out req))
                        {
                            // Removing the entry here keeps the timeout poller from failing this
                            // request later.
                            dicSocketCommands.TryRemove(sid, out var value);
                            if (req != null)
                            {
                                //记录业务监测点
                                var endDate = DateTimeOffset.Now.ToUnixTimeMilliseconds();
                                var afterActonArgs = new AfterActonArgs()
                                {
                                    protocolType = "websocket",
                                    result = "200",
                                    startTime = req.StartTime,
                                    endTime = endDate,
                                    url = req?.Args?.url
                                };
                                // The monitoring hook gets result "200" whenever a matched reply
                                // arrives, even if its Flag is false.
                                afterActon?.Invoke(afterActonArgs);

                                int secretType = 0;
                                if (req.Args.parameters.ContainsKey("secretType"))
                                {
                                    secretType = Convert.ToInt32(req.Args.parameters["secretType"]);
                                }

                                ApiResult<object> respRetObj = null;
                                // For both secret types 1 and 2 the reply's ServiceResult is
                                // AES-decrypted with SymmetricKey; only the error code chosen on
                                // failure depends on the type.
                                if (secretType == 1 || secretType == 2)
                                {
                                    respEncrypt = JsonConvert.DeserializeObject<ApiResultEncript>(message);
                                    var respTempObj = new ApiResult<object>()
                                    {
                                        Code = respEncrypt.Code,
                                        Flag = respEncrypt.Flag,
                                        Message = respEncrypt.Message,
                                        Sid = respEncrypt.Sid,
                                        Timestamp = respEncrypt.Timestamp,
                                    };
                                    // Only successful replies are decrypted; a failed encrypted
                                    // reply keeps its code and message and has a null
                                    // ServiceResult.
                                    if (respEncrypt.Flag)
                                    {
                                        try
                                        {
                                            var decryptObjStr = EncriptUtil.AESDecrypt(Convert.ToString(respEncrypt.ServiceResult), AppBaseConfig.Instance.SymmetricKey);
                                            var decryptObj = JsonConvert.DeserializeObject<WebApiResult<object>>(decryptObjStr);
                                            respTempObj.ServiceResult = decryptObj;
                                        }
                                        catch (Exception deex)
                                        {
                                            respTempObj.Flag = false;
                                            // For example, a request sent with secretType 2 whose
                                            // reply cannot be decrypted gets code1, which the
                                            // check below treats as a key problem and answers by
                                            // resetting the secret key.
                                            respTempObj.Code = secretType == 1 ? code2 : code1;
                                            respTempObj.Message = "返回值解密失败：" + deex.Message;
                                        }
                                    }
                                    respRetObj = respTempObj;
                                }
                                else
                                {
                                    // Unencrypted replies are deserialised directly into the
                                    // result passed to the callback.
                                    respRetObj = JsonConvert.DeserializeObject<ApiResult<object>>(message);
                                }

                                //校验返回值
                                if (!respRetObj.Flag)
                                {
                                    // The first group of codes asks the app to reset its secret
                                    // key; the second group is only logged; both leave Flag false.
                                    if (respRetObj.Code == code1 || respRetObj.Code == "SERgtw1301100004" || respRetObj.Code == "SERgtw1301100006")
                                    {
                                        AppEvent.ReSetSecretKey?.Invoke(false);
                                        respRetObj.Flag = false;
                                    }
                                    else if (respRetObj.Code == code2 || respRetObj.Code == "SERgtw1301100003" || respRetObj.Code == "SERgtw1301100007")
                                    {
                                        respRetObj.Flag = false;
                                    }
                                    // The text is the message (or a default), then the code and
                                    // the empty sidinfo; for example, message "M" and code "C"
                                    // give "M -C- ".
                                    var reErrorInfo = (string.IsNullOrEmpty(respRetObj.Message) ? "websocket请求出错" : respRetObj.Message) + " -" + respRetObj.Code + "-" + sidinfo + " ";
                                    // The log level is warn when the text contains the
                                    // token-expired phrase, and error otherwise.
                                    UploadErrorLog(reErrorInfo, "Websocket.OnMessageReceived", reErrorInfo.Contains("token已经过期") ? "warn" : "error", sid, code3, req.Args.url, JsonConvert.SerializeObject(req.Args.parameters), JsonConvert.SerializeObject(respRetObj));
                                }
                                // The callback runs for failed replies too, so callers must check
                                // Flag on the result.
                                if (req?.CallBack != null)
                                {
                                    var config = ProductInfo.GetAppCodeConfig(AppBaseConfig.Instance.ClientType);
                                    req?.CallBack.Invoke(req.Id, respRetObj);
                                }
                            }
                        }
                        else
                        {
                            // An unregistered sid, or one already timed out, has no callback; only
                            // its failures are logged, and certain codes end the session.
                            respEncrypt = JsonConvert.DeserializeObject<ApiResultEncript>(message);
                            if (!respEncrypt.Flag)
                            {
                                var reErrorInfo = (string.IsNullOrEmpty(respEncrypt.Message) ? "websocket请求出错" : respEncrypt.Message) + " -" + respEncrypt.Code + "-" + sidinfo + " ";
                                UploadErrorLog(reErrorInfo, "Websocket.OnMessageReceived", reErrorInfo.Contains("token已经过期") ? "warn" : "error", sid, code3, string.Empty, string.Empty, JsonConvert.SerializeObject(respEncrypt));
                                string code = respEncrypt?.Code?.ToUpper();
                                // The code is upper-cased before comparison, so its case in the
                                // reply doesn't matter.
                                if (!string.IsNullOrEmpty(respEncrypt.Code) && (code == "SERGTW1201100003" || code == "SERGTW1201100006" || code == "SERGTW1201100010"))
                                {
                                    // Connection checking is stopped first, then the user is told
                                    // to log in again, then the app restart event is raised.
                                    StopCheckConnection();
                                    MessageBoxEx.Show(string.IsNullOrEmpty(respEncrypt?.Message) ? "token已经过期，请重新登录！" : respEncrypt?.Message, "温馨提示");
                                    AppEvent.AppRestart?.Invoke();
                                }
                            }
                        }
                    }
                    else
                    {
                        // Replies without a sid are logged with the raw message as the result
                        // text.
                        UploadErrorLog("Websocket请求出错，返回值无sid", "Websocket.OnMessageReceived", "error", string.Empty, code3, "", "", message);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any parse or handler failure is logged together with the raw message, so it can
                // be replayed when diagnosing.
                UploadErrorLog("收到消息时异常：" + ex.Message + ex.StackTrace, "Websocket.OnMessageReceived", "error", string.Empty, "", "", "", message);
                _logger.Error(ex, ex.Message);
            }
        }

        /// <summary>
        /// 错误日志
        /// </summary>
        /// <param name="error"></param>
        /// <param name="eventName"></param>
        private static void UploadErrorLog(string error, string eventName, string level, string sid, string errCode = "", string reqUrl = "", string reqParam = "", string reqResult = "", string executeTime = "")
        {
            // An empty code falls back to the default code, so each uploaded entry carries one.
            if (string.IsNullOrEmpty(errCode))
            {
                errCode = "0013000001";
            }
            // Only the level "error" (any case) maps to Error, and every other level, including
            // "warn", maps to Info; the text always gets the same prefix.
            LogHelper.UploadLog(new LogViewModel(level.ToString().ToLower() == "error" ? GalvivelLogLevel.Error : GalvivelLogLevel.Info, errCode, "WebSocket请求失败:" + error, reqUrl, reqParam, reqResult, sid, "WebSocket请求", executeTime));
        }

        /// <summary>
        /// Lock object used only by the Instance getter.
        /// </summary>
        private static readonly object syncObject = new object();
    }
}
