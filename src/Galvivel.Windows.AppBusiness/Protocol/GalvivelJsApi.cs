/*
 * Bridges a web page shown in a ChromiumWebBrowser to the application: the page calls webCallAppV2
 * with a JSON command, and the answer goes back through AppCallWebV2 with the same sn and a result
 * command name. getAppProxyData commands are proxied as requests. For version 3.0 requests whose
 * gateway type is websocket, they can go over the shared WebSocketService, with the reply pushed
 * later from a callback. Other parsable commands go to CommandParseService, and JSON that cannot
 * be parsed gets a fixed parameter-error result. The constructor creates the two notice handlers,
 * which Release unregisters and drops.
 */
using System;
using System.Collections.Generic;
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Communication.Inputs;
using Galvivel.Windows.AppBusiness.Communication.Inputs.HttpRequest;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.BaseModel.Interface;
using Galvivel.Windows.BaseModel.GalvivelWindows;
using Galvivel.Windows.BaseModel.Manager;
using Galvivel.Windows.Common;
using Galvivel.Windows.Common.Helper;
using Galvivel.Windows.CefBrowser;
using Galvivel.Windows.MedicalInsurance.Models;
using Galvivel.Windows.NetRequest;
using NLog;

namespace Galvivel.Windows.AppBusiness.Protocol
{
    /// <summary>
    /// JS接口类
    /// </summary>
    public class GalvivelJsApi
    {
        public System.Windows.Forms.Form ownerForm; // 当前的主窗体
        public ChromiumWebBrowser browserForm; // 当前界面显示的browser
        protected NLog.ILogger _logger = LogManager.GetCurrentClassLogger();

        protected AppNoticeH5Handler appNoticeH5Handler;
        protected TimNoticeH5Handler timNoticeH5Handler;

        /// <summary>
        /// Id taken once per instance from its own IdWorker; it identifies this bridge in the
        /// command context, the notice handlers and websocket sends.
        /// </summary>
        private readonly long fromJsId;
        /// <summary>
        /// jsId
        /// </summary>
        public long FromJsId => fromJsId;
        /// <summary>
        /// Holds the first proxy result whose text contained the token-expired message; nothing in
        /// this class clears it, so once set every later getAppProxyData call is answered with it
        /// and no request is made.
        /// </summary>
        private object tokenExpiredObj;

        public GalvivelJsApi(ChromiumWebBrowser browserForm, IWindowUseBrower form)
        {
            this.ownerForm = form as System.Windows.Forms.Form;
            var idWork = new IdWorker(1, 1, 0);
            this.fromJsId = idWork.NextId();
            this.browserForm = browserForm;
            this.browserForm.Tag = this;//将当前对象，存储到browser的Tag中，方便在其他地方调用

            appNoticeH5Handler = new AppNoticeH5Handler(browserForm, fromJsId, true);
            timNoticeH5Handler = new TimNoticeH5Handler(browserForm, fromJsId);
        }
        /// <summary>
        /// 释放浏览器
        /// </summary>
        public void Release()
        {
            // Release can run only once per instance, because both handler fields are null
            // afterwards.
            this.timNoticeH5Handler.UnRegisterTimEvent();
            this.appNoticeH5Handler.ReleaseEvent();

            this.appNoticeH5Handler = null;
            this.timNoticeH5Handler = null;
        }

        /// <summary>
        /// 一些特殊情况下直接call的委托
        /// </summary>
        public Action<object> CustomCallWeb { get; set; }

        /// <summary>
        /// 云问诊 PC版
        /// </summary>
        public void iAmPC()
        {
            Console.WriteLine("PC运行环境");
        }

        /// <summary>
        /// 调用c#方法
        /// </summary>
        /// <param name="jsonString"></param>
        public void webCallAppV2(string jsonString)
        {
            // The context is only used by the generic CommandParseService path below, not by
            // getAppProxyData.
            BridgeProtocolContext conext = new BridgeProtocolContext(fromJsId, jsonString, browserForm);
            //处理常规的协议解析
            if (CommandParseService.CanParseCommand(jsonString, out var baseProtocol))
            {
                if (baseProtocol.command == "getAppProxyData")
                {
                    object bpResult;
                    if (tokenExpiredObj != null)
                        bpResult = tokenExpiredObj;
                    else
                    {
                        // The raw JSON is read again into the typed proxy request to reach
                        // version, gateway config and data parameters.
                        var request = ConvertUtil.DeserializeJsonToObject<BridgeProtocol<AppProxyRequestConfigInput, AppProxyRequestDataInput>>(jsonString);
                        if (request.version == "3.0")
                        {
                            // The websocket route is used only when the gateway type equals
                            // websocket ignoring case and SendWebsocket accepted the request; the
                            // reply then arrives through its callback, so nothing is sent here.
                            // Otherwise, for example with no connection or no sid, the request
                            // falls through to the HTTP proxy.
                            if (string.Equals("websocket", (string)request.args?.Config?.gateway?["type"], StringComparison.OrdinalIgnoreCase) && SendWebsocket(request))
                            {
                                return;
                            }
                        }
                        AppProxyRequestApi api = new AppProxyRequestApi();
                        bpResult = api.ParseCommand(baseProtocol, jsonString);
                        // Token expiry is detected by a plain substring test on the result's
                        // ToString text.
                        if (bpResult != null && bpResult.ToString().Contains("token已经过期"))
                        {
                            tokenExpiredObj = bpResult;
                        }
                    }
                    // The reply keeps the caller's sn and appends Result to the command, so
                    // getAppProxyData is answered as getAppProxyDataResult.
                    var result = new BridgeProtocol<object>
                    {
                        sn = baseProtocol.sn,
                        command = baseProtocol.command + "Result",
                        args = new BridgeProtocolArgs<BaseConfig, object>
                        {
                            Data = bpResult,
                        },
                    };
                    browserForm.AppCallWebV2(result);
                    return;
                }

                // When ParseCommand returns null the page gets no reply at all.
                var bp = CommandParseService.ParseCommand(baseProtocol, conext);
                if (bp != null)
                {
                    // The parse result is reshaped into ApiResult<object> by a JSON round trip
                    // before it is wrapped.
                    var obj = ConvertToBridgeProtocolResultArgs(bp);
                    var result = new BridgeProtocol<object>
                    {
                        sn = baseProtocol.sn,
                        command = GetCommand(baseProtocol.command),
                        args = new BridgeProtocolArgs<BaseConfig, object>
                        {
                            Data = obj,
                        },
                    };
                    browserForm.AppCallWebV2(result);
                    return;
                }
            }
            else
            {
                // The error code is WIN plus the abbreviation from the client type config; with no
                // config the abbreviation is empty, giving WIN0003000001.
                var config = ProductInfo.GetAppCodeConfig(AppBaseConfig.Instance.ClientType);
                var result1 = new BridgeProtocol<object>
                {
                    sn = baseProtocol.sn,
                    command = GetCommand(baseProtocol.command),
                    args = new BridgeProtocolArgs<BaseConfig, object>
                    {
                        Data = new ApiResult<object>
                        {
                            Code = "WIN" + config?.Abbr + "0003000001",
                            Flag = false,
                            Message = "请求参数错误",
                            ServiceResult = new WebApiResult<object>
                            {
                                Success = false
                            },
                        },
                    },
                };
                browserForm.AppCallWebV2(result1);
            }
        }

        /// <summary>
        /// 发送websocket请求
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        private bool SendWebsocket(BridgeProtocol<AppProxyRequestConfigInput, AppProxyRequestDataInput> request)
        {
            // Returns true only when the socket is connected, the request exists and its data
            // parameters hold a non-empty sid; that sid is also used as the reply's sn.
            if (WebSocketService.Instance?.IsConnected == true && request != null)
            {
                var sid = request.args?.Data?.parameters?.ContainsKey("sid") == true ? request.args?.Data?.parameters["sid"].ToString() : string.Empty;
                if (!string.IsNullOrEmpty(sid))
                {
                    // A dataType of JSON maps to a JSON content type, and any other value maps to
                    // multipart form data.
                    var data = new WebSocketInput
                    {
                        contentType = request.args?.Data?.dataType == "JSON" ? "application/json; charset=utf-8" : "multipart/form-data",
                        method = request.args?.Data?.method,
                        url = request.args?.Data?.url,
                        headers = request.args?.Config?.headers,
                        gateway = request.args?.Config?.gateway,
                        parameters = request.args?.Data?.parameters,
                    };
                    // The callback runs when the reply comes in; like the HTTP path, it stores a
                    // token-expired result in tokenExpiredObj, here found in the serialized JSON.
                    WebSocketService.Instance.SendMessage(WebSocketRequestFromType.Web, FromJsId, sid, data, (id, resultData) =>
                    {
                        var protocol = new BridgeProtocol<object>
                        {
                            sn = sid,
                            command = request.command + "Result",
                            version = "3.0",
                            args = new BridgeProtocolArgs<BaseConfig, object>
                            {
                                Data = resultData,
                            },
                        };
                        if (resultData != null && resultData.SerializeObject().Contains("token已经过期"))
                        {
                            tokenExpiredObj = resultData;
                        }
                        browserForm.AppCallWebV2(protocol);
                    });
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 获取事件名称
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        private string GetCommand(string command)
        {
            // Only sendCustomMessage is renamed, to recivedCustomMessage; any other command gets
            // Result appended, and a null command yields just Result.
            Dictionary<string, string> commandDic = new Dictionary<string, string>
            {
                {
                    "sendCustomMessage", "recivedCustomMessage"
                }
            };
            if (command != null && commandDic.ContainsKey(command))
            {
                return commandDic[command];
            }
            return command + "Result";
        }

        /// <summary>
        /// 转换为标准协议结果对象
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private ApiResult<object> ConvertToBridgeProtocolResultArgs(object obj)
        {
            // The JSON round trip copies properties whose names match ApiResult<object>; others
            // are dropped.
            var objJson = obj.SerializeObject();
            var res = objJson.DeserializeJsonToObject<ApiResult<object>>();
            return res;
        }

    }
}
