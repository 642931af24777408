/*
 * Runs an incoming video consultation in a window that hosts two embedded browser pages: a
 * prescription page, created only when inquiry info is present, and a video room page. The
 * constructor reads the peer and room from the config, attaches handlers to EventHelper's
 * call-status, window-status and IM-message delegates, starts the ring tone, and starts a
 * 60-second timer that hangs up an unanswered call. Status codes and IM descriptors drive Accept
 * and Hangup, which report to the pages through AppCallWebV2 and to the peer through custom IM
 * messages. IsInCall decides whether Hangup reports a rejection or a hang-up. IsProgrammaticClose
 * lets FormClosing skip its prompt when code closes the window.
 */
using Galvivel.Windows.Models;
using System.Drawing;
using System.Windows.Forms;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.CefBrowser;
using Galvivel.Windows.Models.ApiModels.AppClient;
using Galvivel.Windows.Service.Apis;
using Galvivel.Windows.UICommon.Resources;
using Galvivel.Windows.UICommon.UIFrames.BaseForms;
using Galvivel.Windows.UIControl;
using Galvivel.Windows.WebResourceManage;
using NAudio.Wave;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.Common;
using Galvivel.Windows.MedicalInsurance;
using Galvivel.Windows.Models.Event;
using Galvivel.Windows.TIMSdk;
using Galvivel.Windows.Service.Common;
using Galvivel.Windows.UICommon.UIFrames.Common;
using System.Timers;
using Timer = System.Timers.Timer;

namespace Galvivel.Windows.UICommon.UIFrames.Forms
{
    public partial class FrmCloudConsultInquiry : LForm, BaseModel.GalvivelWindows.IWindowUseBrower
    {
        private ChromiumWebBrowser prescriptionBrowser;
        private GalvivelJsApi prescriptionBrowserJs;
        private ChromiumWebBrowser videoBrowser;
        private GalvivelJsApi videoBrowserJs;
        /// <summary>
        /// Set just before a code-initiated Close, so that FormClosing neither prompts nor calls
        /// Hangup a second time for the same call.
        /// </summary>
        private bool IsProgrammaticClose = false;
        
        /// <summary>
        /// Call-status codes. OnLrtcCallStatus compares its status argument against them, and the
        /// page notifications send them as status or code values.
        /// </summary>
        private const string LRTC_INITCOMPLATE = "10";
        private const string LRTC_DECONNECT = "15";

        private const string LRTC_RECEVER_REJECT = "31";
        private const string LRTC_RECEVER_OVER = "32";
        private const string LRTC_RECEVER_OVER_PRES = "33";
        
        private const string LRTC_SENDER_OVER = "22";
        private const string LRTC_SENDER_OVER_HAS = "23";
        private const string LRTC_RECEVER_ACCEPT = "34";

        /// <summary>
        /// Descriptors of custom IM messages. SendIMMessage sends one as the message description,
        /// and OnReceiveImInquiryMessage switches on the description it receives.
        /// </summary>
        private const string IM_PHARMACY_ASK_DOCTOR = "YUNWENZHEN.IM_PHARMACY_ASK_DOCTOR";
        private const string IM_PHARMACY_ASK_OVER = "YUNWENZHEN.IM_PHARMACY_ASK_OVER";
        private const string IM_PHARMACY_ASK_OVER_HAS = "YUNWENZHEN.IM_PHARMACY_ASK_OVER_HAS";
        private const string IM_PHARMACY_ASK_ACCEPT = "YUNWENZHEN.IM_PHARMACY_ASK_ACCEPT";
        private const string IM_PHARMACY_ASK_REJECT = "YUNWENZHEN.IM_PHARMACY_ASK_REJECT";
        private const string IM_PHARMACY_ASK_HANG_UP = "YUNWENZHEN.IM_PHARMACY_ASK_HANG_UP";
        private const string IM_DOCTOR_SEND_RECIPE = "YUNWENZHEN.IM_DOCTOR_SEND_RECIPE";
        private const string IM_PHARMACY_RECOMMEND_MEDICINE = "YUNWENZHEN.IM_PHARMACY_RECOMMEND_MEDICINE";
        private const string IM_PHARMACY_ASSOCIATE_DOCTOR = "YUNWENZHEN.IM_PHARMACY_ASSOCIATE_DOCTOR";

        private const string IM_PHARMACIST_CALL = "YUNWENZHEN.IM_PHARMACIST_CALL";
        private const string IM_PHARMACIST_OVER = "YUNWENZHEN.IM_PHARMACIST_OVER";
        private const string IM_PHARMACIST_OVER_HAS = "YUNWENZHEN.IM_PHARMACIST_OVER_HAS";
        private const string IM_PHARMACIST_ACCEPT = "YUNWENZHEN.IM_PHARMACIST_ACCEPT";
        private const string IM_PHARMACIST_REJECT = "YUNWENZHEN.IM_PHARMACIST_REJECT";
        private const string IM_PHARMACIST_HANG_UP = "YUNWENZHEN.IM_PHARMACIST_HANG_UP";
        
        private const string IM_JZSF_HEADQUARTERS_CALL = "YUNWENZHEN.IM_JZSF_HEADQUARTERS_CALL";
        private const string IM_JZSF_HEADQUARTERS_OVER = "YUNWENZHEN.IM_JZSF_HEADQUARTERS_OVER";
        private const string IM_JZSF_HEADQUARTERS_OVER_HAS = "YUNWENZHEN.IM_JZSF_HEADQUARTERS_OVER_HAS";
        private const string IM_JZSF_HEADQUARTERS_ACCEPT = "YUNWENZHEN.IM_JZSF_HEADQUARTERS_ACCEPT";
        private const string IM_JZSF_HEADQUARTERS_REJECT = "YUNWENZHEN.IM_JZSF_HEADQUARTERS_REJECT";
        private const string IM_JZSF_HEADQUARTERS_HANG_UP = "YUNWENZHEN.IM_JZSF_HEADQUARTERS_HANG_UP";

        private string PeerImUserId { get; set; }
        private string PeerHumanId { get; set; }
        private string PeerName { get; set; }
        private string PeerCompany { get; set; }
        private string RoomId { get; set; }
        /// <summary>
        /// The constructor overwrites this default with the config's roomName, even when that value
        /// is null.
        /// </summary>
        private string RoomName { get; set; } = "视频问诊";
        private string CurrentImUserId { get; set; }
        private string CurrentHumanId { get; set; }
        private string InquiryInfo { get; set; }

        /// <summary>
        /// Ring creates these lazily and reuses them for every later ring and stop.
        /// </summary>
        private WaveOutEvent RingSound { get; set; }
        private Mp3FileReader Mp3File { get; set; }

        /// <summary>
        /// It is a System.Timers.Timer with no SynchronizingObject, so Elapsed runs on a
        /// thread-pool thread, not on the UI thread.
        /// </summary>
        private Timer CallTimer { get; set; }

        /// <summary>
        /// Set only by Accept. Hangup and FormClosing branch on it.
        /// </summary>
        private bool IsInCall { get; set; } = false;

        public FrmCloudConsultInquiry(AppClientType clientType, string appName, BaseModel.GalvivelWindows.OpenInquiryConfig inquiryConfig)
        {
            InitializeComponent();

            this.RoomId = inquiryConfig.roomId;
            this.RoomName = inquiryConfig.roomName;
            this.PeerImUserId = inquiryConfig.senderImUserId;
            this.PeerName = inquiryConfig.senderHumanName;
            this.PeerCompany = inquiryConfig.senderCompanyName;
            this.PeerHumanId = inquiryConfig.senderHumanId;
            // Prefers the IM signature's user id and falls back to UserInfo.id when that id is
            // null or empty. This is the fromUserId in every outgoing IM message.
            this.CurrentImUserId = String.IsNullOrEmpty(AppBaseConfig.Instance.SystemConfigs?.TimUserSig?.userId) ? AppBaseConfig.Instance?.UserInfo?.id : AppBaseConfig.Instance.SystemConfigs?.TimUserSig?.userId;
            this.CurrentHumanId = String.IsNullOrEmpty(AppBaseConfig.Instance.LoginInfo?.id) ? AppBaseConfig.Instance.UserInfo?.id : AppBaseConfig.Instance.LoginInfo.id;
            this.InquiryInfo = inquiryConfig.inquiryInfo;
            Text = appName;
            Icon = ResourceHelper.GetIcon("logo");

            Color titlebarBgColor = ResourceHelper.GetColor("color-titlebar-background");
            Color titleColor = ResourceHelper.GetColor("color-title");
            Color borderColor = ResourceHelper.GetColor("color-form-border");
            TitleBarBackgroundColor = titlebarBgColor;
            BorderColor = borderColor;
            TitleColor = titleColor;

            // This is larger than the 930x523 designer client size, so the form grows to at least
            // 1100x768.
            MinimumSize = new Size(1100, 768);

            // Assigning with = replaces whatever handler each static delegate held, so the window
            // created last receives these events. FormClosing removes them again with -=.
            EventHelper.LrtcCallStatus = new Action<string, string>(OnLrtcCallStatus);
            EventHelper.LrtcWindowStatus = new Action<object>(OnLrtcWindowStatus);
            EventHelper.ReceiveImInquiryMessage = new Action<string, string>(OnReceiveImInquiryMessage);
            EventHelper.ReceiveImAssociateDoctorMessage = new Action<string, string>(OnReceiveImInquiryMessage);
            
            // Sizes panelBase once before the first SizeChanged event arrives.
            this.ChangeWindowSize();
            Ring();

            // AutoReset keeps its default of true, so the timer would fire every minute. Accept
            // and Hangup both stop it first.
            this.CallTimer = new System.Timers.Timer();
            this.CallTimer.Interval = 60000;
            this.CallTimer.Elapsed += CallTimer_Elapsed;
            this.CallTimer.Start();
        }

        /// <summary>
        /// Runs off the UI thread. Because IsInCall is still false, Hangup(false) reports a
        /// rejection and then posts the close through BeginInvoke.
        /// </summary>
        private void CallTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            Hangup(false);
        }

        private void Accept()
        {
            // IsInCall is set first, so any later Hangup sends a hang-up instead of a rejection.
            this.IsInCall = true;
            Ring(false);
            this.CallTimer.Stop();
            // Tells the prescription page status 34 along with the inquiry info. The page is not
            // notified with this status again after that.
            NotifyPrescriptionPage(new
            {
                type = "cloudConsultStatus",
                data = new
                {
                    status = LRTC_RECEVER_ACCEPT,
                    inquiryInfo = this.InquiryInfo
                }
            });

            SendIMMessage(IM_PHARMACY_ASK_ACCEPT);
            Toast.Show(this, "已接通！", 2000);
        }

        /// <summary>
        /// Stops the timer and the ring. Before acceptance, it reports code 31 to the prescription
        /// page and sends REJECT to the peer. After acceptance, it sends HANG_UP and asks the video
        /// page to close the room. fromClosing is true only when FormClosing calls it, and then no
        /// second Close is posted.
        /// </summary>
        private void Hangup(bool fromClosing = false)
        {
            this.CallTimer.Stop();
            Ring(false);
            if (!this.IsInCall)
            {
                NotifyPrescriptionPage(new
                {
                    type = "cloudConsultStatus",
                    data = new
                    {
                        status = LRTC_RECEVER_REJECT,
                        inquiryInfo = this.InquiryInfo
                    }
                });

                SendIMMessage(IM_PHARMACY_ASK_REJECT);
            }
            else
            {
                SendIMMessage(IM_PHARMACY_ASK_HANG_UP);
                NotifyVideoPage(new
                {
                    type = "closeRoom"
                });
            }

            // Blocks the calling thread for one second after the notification and IM send are
            // issued and before the close is posted.
            Thread.Sleep(1000);

            //非关闭窗口的流程触发的关闭窗口
            if (!fromClosing)
            {
                // BeginInvoke puts the close on the UI thread. This is needed because Hangup can
                // run on the timer's thread-pool thread.
                this.BeginInvoke(new Action(() =>
                {
                    IsProgrammaticClose = true;
                    this.Close();
                }));
            }
        }

        /// <summary>
        /// Only a user close that code did not start goes through the prompt and Hangup. A user
        /// close asks for confirmation only during a call, and a declined prompt cancels the close.
        /// Closes started by code or for other reasons skip the prompt and Hangup, but they still
        /// unsubscribe and release the bridges.
        /// </summary>
        private void FrmCloudConsultInquiry_FormClosing(object sender, FormClosingEventArgs e)
        {
            bool close = true;
            if (e.CloseReason == CloseReason.UserClosing && !IsProgrammaticClose)
            {
                if (this.IsInCall)
                {
                    var result = MessageBox.Show("确定要关闭窗口吗？", "警告", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

                    close = result == DialogResult.Yes;
                }

                if (close)
                {
                    this.Hangup(true);
                }
            }

            if (close)
            {
                //解除lrtc房间事件的订阅
                try
                {
                    // Removing the handlers stops a closed window from receiving call and IM
                    // events.
                    EventHelper.LrtcCallStatus -= OnLrtcCallStatus;
                    EventHelper.LrtcWindowStatus -= OnLrtcWindowStatus;
                    EventHelper.ReceiveImInquiryMessage -= OnReceiveImInquiryMessage;
                    EventHelper.ReceiveImAssociateDoctorMessage -= OnReceiveImInquiryMessage;
                    // If a bridge is null, the exception is swallowed by the empty catch, and the
                    // statements after it in the try are skipped.
                    videoBrowserJs.Release();
                    videoBrowser = null;
                    videoBrowserJs = null;

                    // Without inquiry info, prescriptionBrowserJs is null, and this line throws
                    // into the empty catch. By then the handlers are already removed and the video
                    // bridge is already released.
                    prescriptionBrowserJs.Release();
                    prescriptionBrowser = null;
                    prescriptionBrowserJs = null;
                }
                catch (Exception)
                {

                }
            }

            e.Cancel = !close;
        }

        /// <summary>
        /// With play true, it rewinds the shared MP3 reader to 0, re-initialises the output and
        /// plays. Because the PlaybackStopped handler calls Ring again, the tone loops. With play
        /// false, it detaches that handler before Stop, because otherwise the stop event would
        /// start the ringing again.
        /// </summary>
        private void Ring(bool play = true)
        {
            try
            {
                if (Mp3File == null)
                {
                    // The ring audio bytes are wrapped in a MemoryStream, and the reader is
                    // created only once.
                    Stream stream = new MemoryStream(ResourceHelper.GetAudio("ring") as byte[]);
                    Mp3File = new Mp3FileReader(stream);
                }

                if (RingSound == null)
                {
                    RingSound = new WaveOutEvent();
                    // This handler is attached only when RingSound is created, so the detach below
                    // is not undone by later calls.
                    RingSound.PlaybackStopped += RingSound_PlaybackStopped;
                }

                if (play)
                {
                    Mp3File.Position = 0;
                    RingSound.Init(Mp3File);
                    RingSound.Play();
                }
                else
                {
                    RingSound.PlaybackStopped -= RingSound_PlaybackStopped;
                    RingSound.Stop();
                }
            }
            catch (Exception e)
            {
                // 没有铃声资源、声卡或 MP3 解码（winmm/ACM）时不响铃，来电照常
                Trace.WriteLine(e.Message);
            }
        }

        private void RingSound_PlaybackStopped(object sender, StoppedEventArgs e)
        {
            Ring();
        }

        /// <summary>
        /// Handles both the inquiry and the associate-doctor IM delegates. An empty description, or
        /// one not listed here, is ignored.
        /// </summary>
        private void OnReceiveImInquiryMessage(string desc, string data)
        {
            try
            {
                if (!String.IsNullOrEmpty(desc))
                {
                    switch (desc)
                    {
                        // The peer ended the call. Both pages get code 22, and the ring and timer
                        // stop. After one second the window closes as a programmatic close, so no
                        // prompt appears and no IM message is sent back.
                        case IM_PHARMACY_ASK_OVER:
                            NotifyVideoPage(new
                            {
                                type = "callStatus",
                                data = new
                                {
                                    code = LRTC_SENDER_OVER
                                }
                            });
                            NotifyPrescriptionPage(new
                            {
                                type = "cloudConsultStatus",
                                data = new
                                {
                                    status = LRTC_SENDER_OVER
                                }
                            });

                            this.CallTimer.Stop();
                            Ring(false);
                            Thread.Sleep(1000);
                            
                            this.BeginInvoke(new Action(() =>
                            {
                                IsProgrammaticClose = true;
                                this.Close();
                            }));
                            
                            break;
                        // Both pages get code 23, and the window stays open.
                        case IM_PHARMACY_ASK_OVER_HAS:
                            NotifyVideoPage(new
                            {
                                type = "callStatus",
                                data = new
                                {
                                    code = LRTC_SENDER_OVER_HAS
                                }
                            });
                            NotifyPrescriptionPage(new
                            {
                                type = "cloudConsultStatus",
                                data = new
                                {
                                    status = LRTC_SENDER_OVER_HAS
                                }
                            });
                            break;
                        case IM_PHARMACY_RECOMMEND_MEDICINE:
                            // The raw data string is forwarded unchanged as the medicine field.
                            NotifyPrescriptionPage(new
                            {
                                type = "medicine",
                                data = new
                                {
                                    medicine = data
                                },
                            });
                            break;
                        case IM_PHARMACY_ASSOCIATE_DOCTOR:
                            NotifyPrescriptionPage(new
                            {
                                type = "associateDoctor"
                            });
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Handles status codes from the video page. Each case either hangs up or accepts. An empty
        /// status, or a code not listed here, is ignored. An exception from any step is traced and
        /// not rethrown.
        /// </summary>
        private void OnLrtcCallStatus(string status, string message)
        {
            try
            {
                if (!String.IsNullOrEmpty(status))
                {
                    switch (status)
                    {
                        case LRTC_DECONNECT:
                            // The message box blocks until it is dismissed, and only then does
                            // Hangup run.
                            MessageBox.Show("视频通话异常中断：" + message);
                            this.Hangup();
                            break;
                        case LRTC_RECEVER_REJECT:
                            this.Hangup();
                            break;
                        case LRTC_RECEVER_OVER:
                            this.Hangup();
                            break;
                        case LRTC_RECEVER_OVER_PRES:
                            // The prescription refresh delegate is called only when a handler is
                            // attached to it, and it runs before the hang-up.
                            EventHelper.YunWenZhenPrescriptionRefresh?.Invoke();
                            this.Hangup();
                            break;
                        case LRTC_RECEVER_ACCEPT:
                            this.Accept();
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Adds the to and from IM ids to the payload, serialises it, and sends it to the peer as a
        /// C2C custom message with desc as its description. The command carries the prescription
        /// bridge's FromJsId, or 0 when that page does not exist.
        /// </summary>
        private void SendIMMessage(string desc, Dictionary<string, string> data = null)
        {
            try
            {
                if (data == null) data = new Dictionary<string, string>();
                // Add modifies the caller's dictionary. A dictionary that already contains
                // toUserId or fromUserId makes Add throw, which is traced, and then nothing is
                // sent.
                data.Add("toUserId", this.PeerImUserId);
                data.Add("fromUserId", this.CurrentImUserId);
                var customValue = ConvertUtil.SerializeObject(data);
                TimAsyncCommand command = new TimAsyncCommand(prescriptionBrowserJs?.FromJsId ?? 0)
                {
                    Id = CommonService.CreateNewTimCommandId(),
                    Sn = $"pc{Guid.NewGuid():n}",
                    Command = "inquirySendIMMessage",
                };
                TImSdkService.GetInstance.TIMMsgSendCustomMsg(this.PeerImUserId, TIMSdk.TIMEnum.TIMConvType.kTIMConv_C2C, customValue, desc, command, false);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// 会议窗口事件
        /// </summary>
        /// <param name="args"></param>
        private void OnLrtcWindowStatus(dynamic args)
        {
            // Applies the bounds reported by the video page to panelVideo on the UI thread. When
            // args is null, nothing changes.
            try
            {
                if (args != null)
                {
                    this.BeginInvoke(new Action(() =>
                    {
                        // A missing field becomes 0.
                        int x = Convert.ToInt32(args.locationx ?? 0);
                        int y = Convert.ToInt32(args.locationy ?? 0);
                        int width = Convert.ToInt32(args.width ?? 0);
                        int height = Convert.ToInt32(args.height ?? 0);
                        
                        var factor = AppBaseConfig.Instance.DeviceInfo.ScalingFactor;
                        // The form is factor/(0.6*factor+0.4). For example, 1.0 gives 1.0, 1.5
                        // gives 1.5/1.3≈1.154, so a width of 800 becomes 923, and 2.0 gives 1.25.
                        // Only width and height are scaled; x and y are used as reported.
                        factor = factor / (0.6f * factor + 0.4f);
                        width = Convert.ToInt32(width * factor);
                        height = Convert.ToInt32(height * factor);
                        
                        panelVideo.Location = new Point(x, y);
                        // Dock must be None for the explicit Location and size to take effect,
                        // because LoadVideoBrowser docked the panel with Fill.
                        panelVideo.Dock = DockStyle.None;
                        panelVideo.Width = width;
                        panelVideo.Height = height;
                    }));
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// 通知视频页面
        /// </summary>
        /// <param name="args"></param>
        private void NotifyVideoPage(object args)
        {
            try
            {
                // Each notification gets a new sn made of "pc" and 32 hex digits. If the video
                // browser does not exist, the call throws, and the exception is only traced.
                var command = new Galvivel.Windows.AppBusiness.Communication.BridgeProtocols.BridgeProtocol<object>
                {
                    sn = $"pc{Guid.NewGuid():n}",
                    command = "cmdLrtcAppNotifyH5",
                    args = new Galvivel.Windows.AppBusiness.Communication.BridgeProtocols.BridgeProtocolArgs<Galvivel.Windows.AppBusiness.Communication.BridgeProtocols.BaseConfig, object>
                    {
                        Data = args
                    }
                };
                this.videoBrowser.AppCallWebV2(command);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// 通知云问诊处方页面
        /// </summary>
        /// <param name="args"></param>
        private void NotifyPrescriptionPage(object args)
        {
            try
            {
                // Same wrapping as for the video page, but with a different command name. Without
                // inquiry info, prescriptionBrowser is null, so every prescription notification is
                // traced and dropped.
                var command = new Galvivel.Windows.AppBusiness.Communication.BridgeProtocols.BridgeProtocol<object>
                {
                    sn = $"pc{Guid.NewGuid():n}",
                    command = "cmdNotifyInquiryData",
                    args = new Galvivel.Windows.AppBusiness.Communication.BridgeProtocols.BridgeProtocolArgs<Galvivel.Windows.AppBusiness.Communication.BridgeProtocols.BaseConfig, object>
                    {
                        Data = args
                    }
                };
                this.prescriptionBrowser.AppCallWebV2(command);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }

        private void ChangeWindowSize()
        {
            // Leaves 40 pixels of the form height for the title bar. For example, a height of 768
            // gives a panelBase height of 728.
            this.panelBase.Height = Height - 40;
        }

        private void FrmCloudConsultInquiry_Load(object sender, EventArgs e)
        {
            // The prescription page is created before the video page. Both are created on Load,
            // after the constructor has attached the event handlers.
            LoadPrescriptionBrowser();
            LoadVideoBrowser();
        }

        private void LoadPrescriptionBrowser()
        {
            string packageName = "cloud-consult";
            // Looks for the package first in the user's web app list. It falls back to the current
            // product's list when that id is in ProductManager.
            var packageInfo = (AppBaseConfig.Instance.AppResourceInfo as UserWebAppUpdateSettingModel)?.webApps?.Find(m => m.app_package_name == packageName);
            if (packageInfo == null)
            {
                if (AppBaseConfig.Instance.ProductManager.ContainsKey(AppBaseConfig.Instance.CurrentProductID))
                {
                    packageInfo = (AppBaseConfig.Instance.ProductManager[AppBaseConfig.Instance.CurrentProductID] as PortalProduct)?.AppResourceInfo?.webApps?.Find(m => m.app_package_name == packageName);
                }
            }

            // The prescription page and its bridge exist only when inquiry info is non-empty. The
            // notify and IM paths depend on them.
            if (!String.IsNullOrEmpty(InquiryInfo))
            {
                var url = packageInfo.local_path + "/" + packageInfo.version + "/index.html#/admin/video/consult";
                // The whole URL is unescaped before it is passed to the resource download and to
                // the browser.
                url = Uri.UnescapeDataString(url);
                WebResourceManager.GetInstance(CommonApi.RecordOssFileDownloadBehavior).DownloadSingleResource(url);
                prescriptionBrowser = new ChromiumWebBrowser(url, null, AppBaseConfig.Instance.IsDevelopMode);
                prescriptionBrowser.SetDefaultErrorPage();
                prescriptionBrowserJs = new GalvivelJsApi(prescriptionBrowser, this);
                // Legacy binding is enabled so that page script can reach the bridge under the
                // registered name without an explicit bind step.
                prescriptionBrowser.JavascriptObjectRepository.Settings.LegacyBindingEnabled = true;
                prescriptionBrowser.JavascriptObjectRepository.Register("GalvivelJsApi", prescriptionBrowserJs, isAsync: true);
                panelBase.Controls.Add(prescriptionBrowser);
            }
        }

        private void LoadVideoBrowser()
        {
            string packageName = "galvivel-activity";
            // Uses the same two-step package lookup as the prescription page, but with a different
            // package name.
            var packageInfo = (AppBaseConfig.Instance.AppResourceInfo as UserWebAppUpdateSettingModel)?.webApps?.Find(m => m.app_package_name == packageName);
            if (packageInfo == null)
            {
                if (AppBaseConfig.Instance.ProductManager.ContainsKey(AppBaseConfig.Instance.CurrentProductID))
                {
                    packageInfo = (AppBaseConfig.Instance.ProductManager[AppBaseConfig.Instance.CurrentProductID] as PortalProduct)?.AppResourceInfo?.webApps?.Find(m => m.app_package_name == packageName);
                }
            }

            String peerPortrait = "https://assets.example/cloud-consult/peer-portrait.png";

            // The room and peer values are concatenated into the query as they are. The fixed
            // flags that follow configure the room page.
            string parameter = "appName=cloud-consult&moduleCode=289002&showTimer=1" +
                "&id=" + this.RoomId +
                "&roomName=" + this.RoomName+
                "&peerPortrait=" + peerPortrait+
                "&peerName=" + this.PeerName+"&peerCompany=" + this.PeerCompany+ "&hideChatActionsAfterEnter=1&waitForEnter=1&chatRole=receive&disableVideoOnJoin=2&muteOnJoin=2&disableShareProducer=1&disableShareConsumer=1&disableUserList=1&hideHeader=1&hideFooter=1&mode=chat&isMainWindow=1";
            var url = packageInfo.local_path + "/"+ packageInfo.version + "/index.html#/admin/lrtc/sfuRoom?" + parameter;
            url = Uri.UnescapeDataString(url);

            WebResourceManager.GetInstance(CommonApi.RecordOssFileDownloadBehavior).DownloadSingleResource(url);
            
            videoBrowser = new ChromiumWebBrowser(url, null, AppBaseConfig.Instance.IsDevelopMode);
            videoBrowser.SetDefaultErrorPage();
            videoBrowserJs = new GalvivelJsApi(videoBrowser, this);
            videoBrowser.Dock = DockStyle.Fill;
            videoBrowser.JavascriptObjectRepository.Settings.LegacyBindingEnabled = true;
            videoBrowser.JavascriptObjectRepository.Register("GalvivelJsApi", videoBrowserJs, isAsync: true);
            panelVideo.Controls.Add(videoBrowser);
            // Until OnLrtcWindowStatus reports bounds, panelVideo fills panelBase.
            panelVideo.Location = new Point(0,0);
            panelVideo.Dock = DockStyle.Fill;
        }

        private void FrmCloudConsultInquiry_SizeChanged(object sender, EventArgs e)
        {
            // Keeps panelBase's height in step with every resize of the form.
            this.ChangeWindowSize();
        }

        public void CloseWindow()
        {
            try
            {
                // Disposes both browsers and clears the fields. A browser that was never created
                // is skipped.
                videoBrowser?.Dispose();
                videoBrowser = null;
                prescriptionBrowser?.Dispose();
                prescriptionBrowser = null;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e);
            }
        }
    }
}
