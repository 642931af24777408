/*
 * Process-wide singleton that, once Init hooks it to TimEventHelper.TimRecvNewMsg, turns custom IM
 * messages (element type 2) into application actions. A message from someone else can open a
 * calling window when it carries a fresh call request. It can also open a video inquiry window for
 * a pharmacy ask-doctor request, or be forwarded to EventHelper delegates for consultation and
 * other inquiry notices. A custom message sent from the account itself, with a kickoff description
 * naming another app id, shows a notice and then raises AppEvent.AppExit. Decisions read the
 * calling URL, login time, app name, app id and main form from AppBaseConfig.Instance.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.BaseModel.GalvivelWindows;
using Galvivel.Windows.TIMSdk.EventHelper;
using Galvivel.Windows.TIMSdk.GalvivelModels;
using Newtonsoft.Json;
using NLog;
using System;
using Galvivel.Windows.Common;
using Galvivel.Windows.Models.Event;
using Newtonsoft.Json.Linq;

namespace Galvivel.Windows.AppBusiness.Protocol
{
    public class TimHandler
    {
        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        private static TimHandler mInstance;
        private static readonly object lockobj = new object();

        /// <summary>
        /// Double-checked locking: the outer null test skips the lock once the instance exists, and
        /// the inner test keeps two threads that both saw null from creating two instances.
        /// </summary>
        public static TimHandler Instance
        {
            get
            {
                if (mInstance == null)
                {
                    lock (lockobj)
                    {
                        if (mInstance == null)
                        {
                            mInstance = new TimHandler();
                        }
                    }
                }

                return mInstance;
            }
        }

        private TimHandler()
        {
        }

        public void Init()
        {
            // Removing before adding keeps Init repeatable: after any number of calls there is one
            // subscription, so each message is handled once.
            TimEventHelper.TimRecvNewMsg -= OnTimRecvNewMsg;
            TimEventHelper.TimRecvNewMsg += OnTimRecvNewMsg;
        }

        /// <summary>
        /// 收到消息
        /// </summary>
        /// <param name="commandId"></param>
        /// <param name="messInfo"></param>
        private void OnTimRecvNewMsg(int commandId, List<LCTXIMMessageModel> messInfo)
        {
            _logger.Info("=========通用IM事件处理：收到消息=========");
            _logger.Info(JsonConvert.SerializeObject(messInfo));
            // Each message in the batch is handled on its own; messages from others that are not
            // type 2 are ignored, and self-sent messages matter only when they are type 2.
            foreach (var model in messInfo)
            {
                // 接收普通消息
                if (model.isSelf == false)
                {
                    // 判断消息类型
                    switch (model.elemType)
                    {
                        case 2: // 自定义消息
                            LCTXIMCustomElemModel customElem = model.customElem;
                            //支持后台给药师发起音视频
                            if (!string.IsNullOrEmpty(customElem.data)
                                && customElem.data.Contains("call_type")
                                && customElem.data.Contains("actionType"))
                            {
                                // These substring tests are a cheap prefilter; the regexes below
                                // decide whether the message is really a call request.
                                if (customElem.data.Contains("videoCall")
                                    || customElem.data.Contains("audioCall"))
                                {
                                    // Without a configured calling page no window can be opened,
                                    // so call requests are dropped.
                                    if (!string.IsNullOrEmpty(AppBaseConfig.Instance.CallingH5Url))
                                    {
                                        // Accepts only timestamps within 30 seconds of the current
                                        // Unix time in either direction: a timestamp of 100 passes
                                        // against a now of 125 (difference 25) but fails against
                                        // 140 (difference 40).
                                        if (Math.Abs(model.timestamp - DateTimeOffset.Now.ToUnixTimeSeconds()) < 30) // 30s以内时间戳
                                        {
                                            // The message must also be newer than AppLoginTime, so
                                            // call messages from before this login never open a
                                            // window.
                                            if (model.timestamp - AppBaseConfig.Instance.AppLoginTime > 0)
                                            {
                                                // Matches call_type, then any mix of backslashes,
                                                // quotes, spaces and colons, then one or more digits
                                                // 1 or 2, then optional spaces, backslashes or
                                                // quotes and a required comma. It therefore fits
                                                // plain and escaped JSON alike, but not a field that
                                                // is last in its object.
                                                Regex call_type_Re = new Regex("call_type[\\\\\" :]*[1-2]+[ \\\\\"]*,");
                                                // Same pattern for actionType, except only the
                                                // single value 1 is accepted.
                                                Regex actionType_Re = new Regex("actionType[\\\\\" :]*1[ \\\\\"]*,");
                                                if (call_type_Re.IsMatch(customElem.data) && actionType_Re.IsMatch(customElem.data))//1是视频，2是语音
                                                {
                                                    var windowArgs = new OpenWindowArgs()
                                                    {
                                                        windowKind = "calling",
                                                        appName = AppBaseConfig.Instance.AppName,
                                                        title = "音视频通话",
                                                        type = "",
                                                        inquiryConfig = null,
                                                        url = AppBaseConfig.Instance.CallingH5Url,
                                                    };
                                                    // No call data goes to the window; it only loads the
                                                    // configured calling URL.
                                                    AppBaseConfig.Instance.MainForm.OpenSubWindow(windowArgs);
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            //处理问诊IM消息
                            if (customElem.desc?.StartsWith("YUNWENZHEN.") == true)
                            {
                                //开始问诊
                                if (customElem.desc?.StartsWith("YUNWENZHEN.IM_PHARMACY_ASK_DOCTOR") == true)
                                {
                                    // The message data must be a JSON object whose data property
                                    // holds the inquiry fields; the casts throw if either is not
                                    // an object.
                                    var root = (Newtonsoft.Json.Linq.JObject)JsonConvert.DeserializeObject(customElem.data);
                                    JObject customObj = (JObject)root["data"];
                                    // All six keys must be present or the message is ignored; the
                                    // values themselves may still be null tokens.
                                    if (customObj != null && customObj.ContainsKey("senderImUserId")
                                                          && customObj.ContainsKey("senderHumanId")
                                                          && customObj.ContainsKey("roomId")
                                                          && customObj.ContainsKey("roomName")
                                                          && customObj.ContainsKey("senderHumanName")
                                                          && customObj.ContainsKey("senderCompanyName"))
                                    {
                                        string senderImUserId = customObj["senderImUserId"]?.ToString();
                                        string senderHumanId = customObj["senderHumanId"]?.ToString();
                                        string senderHumanName = customObj["senderHumanName"]?.ToString();
                                        string roomId = customObj["roomId"]?.ToString();
                                        string roomName = customObj["roomName"]?.ToString();
                                        string senderCompanyName = customObj["senderCompanyName"]?.ToString();
                                        // The whole data object is also passed as JSON text in
                                        // inquiryInfo, so the inquiry window receives fields
                                        // beyond the six extracted.
                                        string inquiryInfo = JsonConvert.SerializeObject(customObj);

                                        // url stays empty; the window is chosen by the
                                        // cloudConsultInquiry kind and set up through
                                        // inquiryConfig.
                                        var args = new OpenWindowArgs()
                                        {
                                            windowKind = "cloudConsultInquiry",
                                            appName = AppBaseConfig.Instance.AppName,
                                            title = "视频问诊",
                                            type = "",
                                            inquiryConfig = new OpenInquiryConfig()
                                            {
                                                senderImUserId = senderImUserId,
                                                senderHumanId = senderHumanId,
                                                senderHumanName = senderHumanName,
                                                roomId = roomId,
                                                roomName = roomName,
                                                senderCompanyName = senderCompanyName,
                                                inquiryInfo = inquiryInfo,
                                            },
                                            url = "",
                                        };
                                        AppBaseConfig.Instance.MainForm.OpenSubWindow(args);
                                    }
                                }

                                //申请会诊
                                else if (customElem.desc?.StartsWith("YUNWENZHEN.IM_PHARMACY_ASSOCIATE_DOCTOR") == true)
                                {
                                    // Consultation requests are forwarded with the raw desc and
                                    // data; nothing happens when no handler is subscribed.
                                    EventHelper.ReceiveImAssociateDoctorMessage?.Invoke(customElem.desc, customElem.data);
                                }

                                //问诊相关通知
                                else
                                {
                                    // Any other YUNWENZHEN. description lands here, including
                                    // unknown ones.
                                    EventHelper.ReceiveImInquiryMessage?.Invoke(customElem.desc, customElem.data);
                                }
                            }
                            break;
                    }
                }
                else if (model.elemType == 2)
                {
                    LCTXIMCustomElemModel customElem = model.customElem;

                    //自己发出的自定义IM消息
                    if (customElem.desc?.StartsWith("YUNWENZHEN.IM_KICKOFF_SELF") == true)
                    {
                        //被其它设备顶掉服务器发的IM消息，账号退出
                        var root = (Newtonsoft.Json.Linq.JObject)JsonConvert.DeserializeObject(customElem.data);
                        // Both group and appId must be present; the exit follows only when group
                        // is YunWenZhen and appId differs from the configured AppId, so a kickoff
                        // carrying this app's own id is ignored.
                        if (root != null && root.ContainsKey("group") && root.ContainsKey("appId"))
                        {
                            string group = root["group"]?.ToString();
                            if (group == "YunWenZhen")
                            {
                                string appId = root["appId"]?.ToString();
                                if (appId != AppBaseConfig.Instance.AppId)
                                {
                                    // The modal box blocks this handler until it is dismissed, and
                                    // AppExit is raised only afterwards.
                                    if (MessageBox.Show("您的账号在其它地方登录，将会退出登录", "退出登录", MessageBoxButtons.OK) == DialogResult.OK)
                                    {
                                        AppEvent.AppExit?.Invoke();
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
