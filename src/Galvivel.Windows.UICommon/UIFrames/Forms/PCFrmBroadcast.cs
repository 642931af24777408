/*
 * Runs one live broadcast room window on a TRTC cloud instance that is shared through DataManager.
 * It shows the local and remote streams in a main panel and a bottom strip, and hosts a Chromium
 * page on the right. The constructor registers the SDK callback and a set of static EventHelper
 * handlers, then calls EnterRoom. EnterRoom checks permission, picks the role, reports the entry
 * and hands off to DoEnterRoom, which configures the SDK and the local preview. SDK callbacks add
 * and remove video views, and IM custom "livelink" messages carry co-host requests, replies and
 * kicks. Closing the form unbinds the handlers, leaves the room, quits the IM group and reports
 * the leave.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CefSharp;
using Galvivel.Windows.AppBusiness;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.BaseModel.GalvivelWindows;
using Galvivel.Windows.CefBrowser;
using Galvivel.Windows.Common.Winform;
using Galvivel.Windows.Models.Broadcast;
using Galvivel.Windows.Models.Broadcast.LiveLink;
using Galvivel.Windows.Models.Event;
using Galvivel.Windows.Service.Apis;
using Galvivel.Windows.Service.Common;
using Galvivel.Windows.TIMSdk;
using Galvivel.Windows.UIControl;
using Galvivel.Windows.UICommon.Resources;
using Galvivel.Windows.UICommon.UIFrames.Common;
using Galvivel.Windows.UICommon.UIFrames.Common.Trtc;

namespace Galvivel.Windows.UICommon.UIFrames.Forms
{
    /// <summary>
    /// 直播
    /// </summary>
    public partial class FrmBroadcast : LForm, ManageLiteAV.ITRTCCloudCallback, IWindowUseBrower
    {
        /// <summary>
        /// DoEnterRoom sets this to the IM group id of the room. ExitRoom quits that group only
        /// when the value is non-empty.
        /// </summary>
        public string CurrentConversationId { get; set; }

        /// <summary>
        /// Handlers in this form catch exceptions and write them here instead of rethrowing them.
        /// </summary>
        private readonly NLog.ILogger _logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 记录最后一次tim被下线的时间
        /// </summary>
        private DateTime _lastOnTimKickedOffline = DateTime.MinValue;

        /// <summary>
        /// Taken from the DataManager singleton in the constructor rather than created here. The
        /// form only adds and removes its own callback on it, and FrmBroadcast_FormClosing drops
        /// this reference to null.
        /// </summary>
        private ManageLiteAV.ITRTCCloud mTRTCCloud;
        /// <summary>
        /// Obtained from mTRTCCloud. It serves the camera and mic lists, device selection, and
        /// reads and writes of the mic volume.
        /// </summary>
        private ManageLiteAV.ITXDeviceManager mDeviceManager;
        /// <summary>
        /// onEnterRoom sets this from the sign of its result, and onExitRoom clears it. ExitRoom
        /// uses it to choose between asking the SDK to exit and calling onExitRoom directly.
        /// </summary>
        private bool mIsEnterSuccess;
        /// <summary>
        /// The TRTC user id that DoEnterRoom used for this room. Combined with the Big stream type,
        /// it forms the key of the local view, such as "id_TRTCVideoStreamTypeBig".
        /// </summary>
        private String mUserId;
        private uint mRoomId;
        /// <summary>
        /// Set only after the user confirms the screen-share dialog. The stop branch of
        /// OnShareScreen returns early while this is false.
        /// </summary>
        private bool mIsSetScreenSuccess;
        //  左边显示控件最小高宽度
        private int minHeight = 130;
        /// <summary>
        /// Together with minHeight, this is the size in pixels (200 wide, 130 high) given to a view
        /// when it moves into the bottom strip in SwitchToSmallWindow and SwichWindow.
        /// </summary>
        private int minWidth = 200;
        /// <summary>
        /// Holds one entry per displayed stream, keyed "{userId}_{streamType}". The entry flagged
        /// IsLargeWindow is placed in MainVideoContainer, and the others sit docked left in
        /// SubVideoContainer.
        /// </summary>
        List<VideoControlModel> lstVideoViews;
        /// <summary>
        /// Entries are removed one at a time by RemoveVideoMeta and cleared in Uninit.
        /// </summary>
        private List<UserVideoMeta> mMixStreamVideoMeta;
        /// <summary>
        /// Null until EnterRoom runs. Its id is written into every outgoing live-link and kick
        /// message, and incoming kick messages must contain it.
        /// </summary>
        private OpenBroadcastConfig _roomConfig;
        /// <summary>
        /// OnPKUserEnter marks the entries whose userId matches a user who has entered the room.
        /// </summary>
        private List<PKUserInfo> mPKUsers;
        /// <summary>
        /// onRemoteUserEnterRoom appends one entry per arriving user, with position -1.
        /// </summary>
        private List<RemoteUserInfo> mRemoteUsers;
        /// <summary>
        /// Starts as audience. EnterRoom sets anchor when the current user is in the room's owner
        /// list, and DoResponseLiveLink switches it on a reply. Several handlers return early when
        /// the role is audience.
        /// </summary>
        private ManageLiteAV.TRTCRoleType roleType = ManageLiteAV.TRTCRoleType.TRTCRoleAudience;
        /// <summary>
        /// The string form of the TRTC room number, and empty before the first EnterRoom. It keys
        /// dicUserIsLeave and goes into the leave report in ExitRoom.
        /// </summary>
        private string roomId = string.Empty;
        /// <summary>
        /// The first name in the comma-separated roomOwner list. StartLiveLink sends its request to
        /// this user.
        /// </summary>
        private string roomAnchor = "";
        /// <summary>
        /// The user's id, or their caId when the id is empty. It is used for the role decision and
        /// for the enter and leave reports.
        /// </summary>
        private string currentHumanId = string.Empty;
        /// <summary>
        /// A new GUID in "n" format (32 hex digits, no hyphens) is created on each EnterRoom. The
        /// same value goes with both the enter report and the leave report, so the two can be
        /// paired.
        /// </summary>
        private string randomStamp = string.Empty;
        /// <summary>
        /// Maps the current roomId to false once its entry has been reported. A later EnterRoom
        /// that finds false reports a leave for that room first and then clears the map.
        /// </summary>
        private Dictionary<string, bool> dicUserIsLeave = new Dictionary<string, bool>();
        /// <summary>
        /// Holds the users that are co-hosting now. ResponseLiveLink and DoResponseLiveLink add and
        /// remove ids, and AnchorLeaveKickUsers sends each one a kick when an anchor leaves.
        /// </summary>
        private HashSet<string> hsLiveLinkUsers = new HashSet<string>();
        /// <summary>
        /// ResponseLiveLink sets status 1 on the entry for the user who was answered.
        /// </summary>
        private List<NoticeLiveLinkDataViewModel> _liveLinkUsers;
        /// <summary>
        /// Created in the constructor on args.url and docked into panelBrowserContainer.
        /// CloseWindow disposes it.
        /// </summary>
        protected readonly ChromiumWebBrowser browser;
        /// <summary>
        /// Registered with the page as "GalvivelJsApi". Its FromJsId becomes the module of every
        /// TimAsyncCommand built here, and FrmBroadcast_FormClosing releases it.
        /// </summary>
        private readonly GalvivelJsApi js;
        ManageLiteAV.ITXAudioEffectManager audioEffectManager;
        /// <summary>
        /// Created as (0, "") in the constructor and reused. The bgMusic case overwrites path and
        /// loopCount and uses its id for speed, pitch and stop, so only one background track is
        /// tracked at a time.
        /// </summary>
        private readonly ManageLiteAV.AudioMusicParam mBGMParam;
        private OpenWindowArgs _windowArgs;
        /// <summary>
        /// Holds the last error code that produced a popup, so the same code reported twice in a
        /// row is only logged.
        /// </summary>
        private ManageLiteAV.TXLiteAVError trtcSdkLastShowErrorCode;
        /// <summary>
        /// Works like trtcSdkLastShowErrorCode, but for warnings.
        /// </summary>
        private ManageLiteAV.TXLiteAVWarning trtcSdkLastShowWarningCodeCode;

        /// <summary>
        /// 直播基础配置
        /// </summary>
        private BroadcastBaseSettings baseSetting = new BroadcastBaseSettings()
        {
            shareScreen = false,
            openLocalAudio = true,
            openLocalVideo = true,
            openCDNPublishing = false
        };

        /// <summary>
        /// InitializeComponent must run first, because the constructor adds the browser to
        /// panelBrowserContainer. The callback and the event handlers are in place before
        /// EnterRoom, so onEnterRoom and the early SDK callbacks reach this form.
        /// </summary>
        public FrmBroadcast(OpenWindowArgs args)
        {
            InitializeComponent();
            Icon = ResourceHelper.GetIcon("logo");
            // The resource colors replace the Silver and White title bar colors that the designer
            // set.
            var titleBarBackgroundColor = ResourceHelper.GetColor("color-titlebar-background");
            var titleColor = ResourceHelper.GetColor("color-title");
            Text = args.title;
            TitleBarBackgroundColor = titleBarBackgroundColor;
            TitleColor = titleColor;
            _windowArgs = args;
            _liveLinkUsers = new List<NoticeLiveLinkDataViewModel>();
            mMixStreamVideoMeta = new List<UserVideoMeta>();
            // Every FrmBroadcast uses the same cloud object. That is why closing removes only this
            // form's callback rather than destroying the instance.
            mTRTCCloud = DataManager.GetInstance().trtcCloud;
            mDeviceManager = mTRTCCloud.getDeviceManager();
            mRemoteUsers = new List<RemoteUserInfo>();
            mPKUsers = new List<PKUserInfo>();
            lstVideoViews = new List<VideoControlModel>();
            Log.I("Trtc SDKVersion : " + mTRTCCloud.getSDKVersion());
            mTRTCCloud.addCallback(this);
            BindEvent();
            EventHelper.FullWindowShowMedia += OnFullWindowShowMedia;
            // The third argument passes the development-mode flag from AppBaseConfig into the
            // browser wrapper.
            browser = new ChromiumWebBrowser(args.url, null, AppBaseConfig.Instance.IsDevelopMode);
            js = new GalvivelJsApi(browser, this);
            // With legacy binding on, registered objects are bound into the page automatically, so
            // script can use GalvivelJsApi without calling a bind function first.
            browser.JavascriptObjectRepository.Settings.LegacyBindingEnabled = true;
            // Passing true registers the object for asynchronous binding, so page calls to its
            // methods return promises.
            browser.JavascriptObjectRepository.Register("GalvivelJsApi", js, true, BindingOptions.DefaultBinder);
            panelBrowserContainer.Controls.Add(browser);
            audioEffectManager = mTRTCCloud.getAudioEffectManager();
            mBGMParam = new ManageLiteAV.AudioMusicParam(0, "");
            // The form enters the room only when the configured room number differs from
            // AppBaseConfig.CurrentRoomId, compared as strings without regard to case. EnterRoom
            // sets CurrentRoomId, so opening the same room again does not join it a second time.
            if (!string.Equals(_windowArgs.config.roomId.ToString(), AppBaseConfig.Instance.CurrentRoomId, StringComparison.OrdinalIgnoreCase))
            {
                EnterRoom(_windowArgs.config);
            }
        }

        /// <summary>
        /// Handles only events aimed at this form; events for any other form return at once. The
        /// alpha value is cast from decimal to float for FullWindowImage.Show.
        /// </summary>
        private void OnFullWindowShowMedia(Form form, string type, decimal backgroundAlpha, List<string> source)
        {
            if (form != this || form == null)
            {
                return;
            }

            if (form.InvokeRequired)
            {
                // BeginInvoke posts the work to the UI thread and returns without waiting for the
                // image window.
                form.BeginInvoke(new Action(() =>
                {
                    var imageForm = new FullWindowImage();
                    imageForm.Show(this, (float)backgroundAlpha, source);
                }));
            } 
        }


        /// <summary>
        /// Shows the kicked-offline box at most once per 15 seconds of quiet. The timestamp is
        /// updated on every call, including suppressed ones. Example: calls at 0 s, 10 s and 20 s.
        /// The first shows a box, because the gap from DateTime.MinValue is huge. The later two
        /// each see a 10 s gap, so a steady stream of kicks keeps the box from showing again.
        /// </summary>
        private void OnTimKickedOffline()
        {
            if (DateTime.Now.Subtract(_lastOnTimKickedOffline).TotalSeconds > 15)
            {
                Action action = () =>
                {
                    if(MessageBoxEx.Show("您的IM账号在其它设备登录，暂时无法使用该功能！", "提示",MessageBoxButtons.OK) == DialogResult.OK)
                    {
                        // Close raises FormClosing, which does the full leave and cleanup.
                        this.Close();
                    }
                };
                // The event may be raised off the UI thread, so the dialog is posted with
                // BeginInvoke in that case.
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new Action(action));
                }
                else
                {
                    action();
                }
            }

            _lastOnTimKickedOffline = DateTime.Now;
        }

        /// <summary>
        /// Every handler here hangs on a static event, and a static event keeps this form
        /// reachable. UnBindEvent must therefore run when the form closes. Only TimKickedOffline is
        /// removed before it is added, so calling this twice leaves that handler attached just
        /// once.
        /// </summary>
        private void BindEvent()
        {
            EventHelper.SwitchLiveUpdateRemoteStream += SwitchLiveUpdateRemoteStream;
            EventHelper.SetVideoFillMode += SetVideoFillMode;
            EventHelper.ExitBroadcastRoom += CloseBroadcastWindow;
            TIMSdk.EventHelper.TimEventHelper.TIMReceiveLiveLink += OnTIMReceiveLiveLink;
            EventHelper.GetLiveDefaultConfig += GetLiveDefaultConfig;
            EventHelper.ShareScreen += OnShareScreen;
            EventHelper.SetBeautyStyle += SetBeautyStyle;
            EventHelper.MuteLocalAudio += MuteLocalAudio;
            EventHelper.MuteLocalVideo += MuteLocalVideo;
            EventHelper.GetCameras += GetCameras;
            EventHelper.GetMics += GetMics;
            EventHelper.LiveDevicesSelected += LiveDevicesSelected;
            EventHelper.VideoEncParam += VideoEncParam;
            EventHelper.VideoQosPreference += VideoQosPreference;
            EventHelper.CurrentAudioVolume += CurrentAudioVolume;
            EventHelper.OpenCDNPublishing += OpenCdnPublishing;
            EventHelper.StartLiveLink += StartLiveLink;
            EventHelper.InviteLiveLink += InviteLiveLink;
            EventHelper.ResponseLiveLink += ResponseLiveLink;
            EventHelper.KickoutUser += KickoutUser;
            EventHelper.UpdateConfigSetting += UpdateConfigSetting;
            EventHelper.TimKickedOffline -= OnTimKickedOffline;
            EventHelper.TimKickedOffline += OnTimKickedOffline;
        }

        /// <summary>
        /// Detaches the handlers that BindEvent attached, so no static event calls into a closed
        /// form.
        /// </summary>
        private void UnBindEvent()
        {
            TIMSdk.EventHelper.TimEventHelper.TIMReceiveLiveLink -= OnTIMReceiveLiveLink;
            EventHelper.GetLiveDefaultConfig -= GetLiveDefaultConfig;
            EventHelper.ShareScreen -= OnShareScreen;
            EventHelper.SetVideoFillMode -= SetVideoFillMode;
            EventHelper.SetBeautyStyle -= SetBeautyStyle;
            EventHelper.MuteLocalAudio -= MuteLocalAudio;
            EventHelper.MuteLocalVideo -= MuteLocalVideo;
            EventHelper.GetCameras -= GetCameras;
            EventHelper.GetMics -= GetMics;
            EventHelper.LiveDevicesSelected -= LiveDevicesSelected;
            EventHelper.VideoEncParam -= VideoEncParam;
            EventHelper.VideoQosPreference -= VideoQosPreference;
            EventHelper.CurrentAudioVolume -= CurrentAudioVolume;
            EventHelper.SwitchLiveUpdateRemoteStream -= SwitchLiveUpdateRemoteStream;
            EventHelper.OpenCDNPublishing -= OpenCdnPublishing;
            EventHelper.StartLiveLink -= StartLiveLink;
            EventHelper.InviteLiveLink -= InviteLiveLink;
            EventHelper.ResponseLiveLink -= ResponseLiveLink;
            EventHelper.KickoutUser -= KickoutUser;
            EventHelper.UpdateConfigSetting -= UpdateConfigSetting;
            EventHelper.TimKickedOffline -= OnTimKickedOffline;
            EventHelper.ExitBroadcastRoom -= CloseBroadcastWindow;
        }

        /// <summary>
        /// Swaps the screen-share (Sub) view and the first Big-stream view between the main panel
        /// and the strip. It acts only for anchors who have at least two views.
        /// </summary>
        private void SwitchLiveUpdateRemoteStream(UpdateRemoteViewSetting setting)
        {
            try
            {
                if (roleType == ManageLiteAV.TRTCRoleType.TRTCRoleAudience)
                    return;
                if (lstVideoViews.Count <= 1)
                    return;

                // Type 2 means the Sub stream should fill the main panel; any other type puts the
                // Big stream there.
                bool showPrimaryVideo = setting.type == 2;

                // Each lookup returns the first match in list order. If any of the three is
                // missing, nothing is moved.
                VideoControlModel subViewModel = lstVideoViews.Find(m => m.VideoStreamType == ManageLiteAV.TRTCVideoStreamType.TRTCVideoStreamTypeSub);
                VideoControlModel localViewModel = lstVideoViews.Find(m => m.VideoStreamType == ManageLiteAV.TRTCVideoStreamType.TRTCVideoStreamTypeBig);
                VideoControlModel largeViewModel = lstVideoViews.Find(m => m.IsLargeWindow);

                if (subViewModel == null || localViewModel == null || largeViewModel == null)
                    return;

                if (showPrimaryVideo)
                {
                    // The call returns when the wanted stream is already large, so a repeated
                    // request is a no-op.
                    if (largeViewModel.VideoStreamType == ManageLiteAV.TRTCVideoStreamType.TRTCVideoStreamTypeSub)
                        return;

                    // SwichWindow moves its first argument into the main panel. Example: with type
                    // 2 and the Big view large, the Sub view becomes large and the Big view drops
                    // to the strip.
                    SwichWindow(subViewModel, localViewModel);
                }
                else
                {
                    if (largeViewModel.VideoStreamType == ManageLiteAV.TRTCVideoStreamType.TRTCVideoStreamTypeBig)
                        return;

                    SwichWindow(localViewModel, subViewModel);
                }
            }
            catch (System.Exception exp)
            {
                _logger.Error(exp.Message);
            }
        }

        /// <summary>
        /// Applies one fill mode to every current view, for anchors only. A fillMode of 0 selects
        /// Fit, and any other value selects Fill.
        /// </summary>
        private void SetVideoFillMode(FillModeViewModel setting)
        {
            try
            {
                if (roleType == ManageLiteAV.TRTCRoleType.TRTCRoleAudience)
                    return;
                ManageLiteAV.TRTCRenderParams _render = DataManager.GetInstance().GetRenderParams();
                ManageLiteAV.TRTCVideoFillMode mode = ManageLiteAV.TRTCVideoFillMode.TRTCVideoFillMode_Fill;
                if (setting.fillMode == 0)
                {
                    mode = ManageLiteAV.TRTCVideoFillMode.TRTCVideoFillMode_Fit;
                }
                foreach (var videoViewModel in lstVideoViews)
                {
                    videoViewModel.VideoView.SetRenderMode(mode);
                }
            }
            catch (System.Exception exp)
            {
                _logger.Error(exp.Message);
            }
        }

        /// <summary>
        /// Bound to ExitBroadcastRoom. Invoke blocks the raising thread until Close returns, and
        /// Close runs the whole FormClosing cleanup.
        /// </summary>
        private void CloseBroadcastWindow()
        {
            this.Invoke(new Action(() => { this.Close(); }));
        }


        /// <summary>
        /// Collects the IM message ids already handled by OnTIMReceiveLiveLink. It only grows
        /// during the life of the form.
        /// </summary>
        private readonly HashSet<long> hsMessageId = new HashSet<long>();

        /// <summary>
        /// IM消息回调
        /// </summary>
        /// <param name="jsonString"></param>
        /// <param name="msgId"></param>
        private void OnTIMReceiveLiveLink(string jsonString, long msgId)
        {
            // Each message id is handled at most once, so a second delivery of the same id returns
            // here before any parsing.
            if (hsMessageId.Contains(msgId))
            {
                return;
            }
            hsMessageId.Add(msgId);
            try
            {
                // The type is picked by searching the raw JSON for substrings, not from a parsed
                // field. The order of the checks decides which branch wins when a payload contains
                // more than one of the words.
                if (jsonString.Contains("startLiveLink"))
                {
                    StartLiveLinkIMViewModel jsonModel = Newtonsoft.Json.JsonConvert.DeserializeObject<StartLiveLinkIMViewModel>(jsonString);
                }
                else if (jsonString.Contains("responseLiveLink"))
                {
                    // A reply from the anchor changes this client's role and its co-host set
                    // through DoResponseLiveLink.
                    ResponseLiveLinkViewModel jsonModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ResponseLiveLinkViewModel>(jsonString);
                    DoResponseLiveLink(jsonModel);
                }
                else if (jsonString.Contains("kickoutUser") && jsonString.Contains(_roomConfig.id))
                {
                    // The kick branch also requires the JSON to contain this room's config id, so
                    // a kick for another room is ignored. If _roomConfig is still null, this check
                    // throws and the catch below logs it.
                    this.Invoke(new Action(() =>
                    {
                        // This inner Invoke already runs on the UI thread, so it executes inline.
                        // The modal box must be dismissed before ExitBroadcastRoom is raised and
                        // the window closes.
                        this.Invoke(new Action(() =>
                        {
                            MessageBoxEx.Show("您被主播移出该直播间", "温馨提示");
                        }));
                        EventHelper.ExitBroadcastRoom?.Invoke();
                    }));
                }
            }
            catch (Exception exp)
            {
                _logger.Error(exp.Message + exp.StackTrace);
            }
        }

        /// <summary>
        /// Builds the settings snapshot for the page. Beauty and encoder values come from
        /// DataManager, the mic volume is read from the device manager now, and baseSetting is
        /// passed as the same object the handlers update. QoS is reported as 1 for Smooth and 0
        /// otherwise, the inverse of VideoQosPreference.
        /// </summary>
        private BroadcastSettings GetLiveDefaultConfig(string command, string sn)
        {
            var result = new BroadcastSettings()
            {
                liveSetBeautyStyle = new SetBeautyStyleSetting()
                {
                    isOpen = DataManager.GetInstance().isOpenBeauty,
                    beautyStyle = DataManager.GetInstance().beautyStyle.ToString(),
                    white = DataManager.GetInstance().white,
                    ruddiness = DataManager.GetInstance().ruddiness
                },
                cmdVideoEncParam = new VideoEncParamSetting()
                {
                    resolution = ConvertResolution(DataManager.GetInstance().videoEncParams.videoResolution),
                    bitrate = DataManager.GetInstance().videoEncParams.videoBitrate,
                    fps = DataManager.GetInstance().videoEncParams.videoFps,
                    resMode = DataManager.GetInstance().videoEncParams.resMode == ManageLiteAV.TRTCVideoResolutionMode.TRTCVideoResolutionModePortrait ? "portrait" : "landscape"
                },
                cmdCurrentAudioVolume = new AudioVolumeSetting()
                {
                    volume = mDeviceManager.getCurrentDeviceVolume(ManageLiteAV.TXMediaDeviceType.TXMediaDeviceTypeMic),
                },
                cmdVideoQosPreference = new VideoQosPreferenceSetting()
                {
                    preference = (DataManager.GetInstance().qosParams.preference == ManageLiteAV.TRTCVideoQosPreference.TRTCVideoQosPreferenceSmooth ? 1 : 0),
                },
                cmdBaseSettings = baseSetting,
            };
            return result;
        }

        /// <summary>
        /// Maps an encoder resolution to the "W*H" strings that GetEncParamSetting accepts. Any
        /// value not listed, such as 480_480, comes back as "960*720", so it round-trips to
        /// 960_720.
        /// </summary>
        private string ConvertResolution(ManageLiteAV.TRTCVideoResolution videoResolution)
        {
            string resolution = "960*720";
            switch (videoResolution)
            {
                case ManageLiteAV.TRTCVideoResolution.TRTCVideoResolution_480_360:
                    resolution = "480*360";
                    break;
                case ManageLiteAV.TRTCVideoResolution.TRTCVideoResolution_640_480:
                    resolution = "640*480";
                    break;
                case ManageLiteAV.TRTCVideoResolution.TRTCVideoResolution_960_720:
                    resolution = "960*720";
                    break;
                case ManageLiteAV.TRTCVideoResolution.TRTCVideoResolution_640_360:
                    resolution = "640*360";
                    break;
                case ManageLiteAV.TRTCVideoResolution.TRTCVideoResolution_960_540:
                    resolution = "960*540";
                    break;
                case ManageLiteAV.TRTCVideoResolution.TRTCVideoResolution_1280_720:
                    resolution = "1280*720";
                    break;
                case ManageLiteAV.TRTCVideoResolution.TRTCVideoResolution_1920_1080:
                    resolution = "1920*1080";
                    break;
            }
            return resolution;
        }

        /// <summary>
        /// An open request shows the modal FrmScreenShare only when sharing is not already on. A
        /// close request runs only when a share was started. Both branches marshal to the UI thread
        /// with Invoke, which blocks the caller until they finish.
        /// </summary>
        private void OnShareScreen(ShareScreenSetting setting)
        {
            try
            {
                if (setting != null)
                {
                    if (setting.isOpen)
                    {
                        if (!baseSetting.shareScreen)
                        {
                            this.Invoke(new Action(() =>
                            {
                                var frmScreenShare = new FrmScreenShare();
                                var dialogResult = frmScreenShare.ShowDialog();
                                // Cancelling leaves capture untouched and only resets the flag and
                                // tells the page that sharing is off.
                                if (dialogResult == DialogResult.Cancel)
                                {
                                    baseSetting.shareScreen = false;
                                    CancelShareScreen();
                                    return;
                                }
                                mIsSetScreenSuccess = true;
                                baseSetting.shareScreen = true;
                                // Screen capture is published as the Sub stream, with IntPtr.Zero
                                // as the window handle, so no local preview window is given.
                                mTRTCCloud.startScreenCapture(IntPtr.Zero, ManageLiteAV.TRTCVideoStreamType.TRTCVideoStreamTypeSub, null);
                            }));
                        }
                    }
                    else
                    {
                        this.Invoke(new Action(() =>
                        {
                            // This guard skips the SDK stop calls when no share was ever started.
                            if (!mIsSetScreenSuccess)
                            // 如果上一次未设置成功，后续过程可以直接忽略
                            {
                                return;
                            }

                            // The steps run in order: capture and system audio are stopped, the
                            // Sub metadata of this user is removed, the flag is reset, and then
                            // the page is told.
                            mTRTCCloud.stopScreenCapture();
                            mTRTCCloud.stopSystemAudioLoopback();
                            RemoveVideoMeta(mUserId, ManageLiteAV.TRTCVideoStreamType.TRTCVideoStreamTypeSub);
                            mIsSetScreenSuccess = false;
                            CancelShareScreen();
                            baseSetting.shareScreen = false;
                        }));
                    }
                }
            }
            catch (System.Exception exp)
            {
                _logger.Error(exp.Message + exp.StackTrace);
            }
        }

        /// <summary>
        /// Pushes {"isScreenOpen": false} to the page, with command and sn both
        /// "cmdAppLiveBroadcastSettings", inside an ApiResult whose Flag is true. Both manual stops
        /// and onScreenCaptureStoped use it, so the page's toggle follows the real state.
        /// </summary>
        private void CancelShareScreen()
        {
            var resultDic = new Dictionary<string, bool>() { { "isScreenOpen", false } };
            ApiResult<Dictionary<string, bool>> result = new ApiResult<Dictionary<string, bool>>()
            {
                Flag = true,
                ServiceResult = new WebApiResult<Dictionary<string, bool>>() { InnerData = resultDic }
            };
            var br = new Galvivel.Windows.AppBusiness.Communication.BridgeProtocols.BridgeProtocol<Galvivel.Windows.BaseModel.ApiResult<Dictionary<string, bool>>>()
            {
                command = "cmdAppLiveBroadcastSettings",
                sn = "cmdAppLiveBroadcastSettings",
                args = new Galvivel.Windows.AppBusiness.Communication.BridgeProtocols.BridgeProtocolArgs<Galvivel.Windows.AppBusiness.Communication.BridgeProtocols.BaseConfig, Galvivel.Windows.BaseModel.ApiResult<Dictionary<string, bool>>>()
                {
                    Data = result,
                }
            };
            browser.AppCallWebV2(br);
        }

        /// <summary>
        /// Matches an entry when it belongs to userId and either has the requested stream type or
        /// is not a Sub stream. Only the first match is removed.
        /// </summary>
        private void RemoveVideoMeta(string userId, ManageLiteAV.TRTCVideoStreamType streamType)
        {
            try
            {
                foreach (var info in mMixStreamVideoMeta)
                {
                    if (info.userId == userId)
                    {
                        if (info.streamType == streamType || info.streamType != ManageLiteAV.TRTCVideoStreamType.TRTCVideoStreamTypeSub)
                        {
                            mMixStreamVideoMeta.Remove(info);
                            // The break is needed, because changing a List during foreach makes
                            // the next MoveNext throw InvalidOperationException.
                            break;
                        }
                    }
                }
            }
            catch (System.Exception exp)
            {
                _logger.Error(exp.Message);
            }
        }

        /// <summary>
        /// Stores the settings in DataManager and applies them to the SDK. The smoothing level
        /// comes from DataManager.beauty, because the page does not send it. When isOpen is false,
        /// all three levels are sent as 0, which turns beauty off while keeping the style.
        /// </summary>
        private void SetBeautyStyle(SetBeautyStyleSetting setting)
        {
            try
            {
                if (setting != null)
                {
                    DataManager.GetInstance().isOpenBeauty = setting.isOpen;
                    // Enum.Parse throws on an unknown style name. isOpenBeauty has already been
                    // written by then, while style, white and ruddiness keep their old values; the
                    // exception is logged below.
                    ManageLiteAV.TRTCBeautyStyle style = (ManageLiteAV.TRTCBeautyStyle)Enum.Parse(typeof(ManageLiteAV.TRTCBeautyStyle), setting.beautyStyle);
                    DataManager.GetInstance().beautyStyle = style;
                    DataManager.GetInstance().white = setting.white;
                    DataManager.GetInstance().ruddiness = setting.ruddiness;
                    uint enable = 0;
                    if (setting.isOpen == true)
                    {
                        enable = 1;
                    }
                    mTRTCCloud.setBeautyStyle(style, enable == 1 ? (uint)DataManager.GetInstance().beauty : 0, enable == 1 ? (uint)setting.white : 0, enable == 1 ? (uint)setting.ruddiness : 0);
                }
            }
            catch (System.Exception exp)
            {
                _logger.Error(exp.Message + exp.StackTrace);
            }
        }

        /// <summary>
        /// A true mute value turns the microphone on, and a false one turns it off. That same value
        /// is stored as openLocalAudio.
        /// </summary>
        private void MuteLocalAudio(MuteAudioSetting setting)
        {
            try
            {
                if (setting!=null)
                {
                    this.Invoke(new Action(() =>
                    {
                        baseSetting.openLocalAudio = setting.mute;
                        if (setting.mute)
                        {
                            mTRTCCloud.startLocalAudio(DataManager.GetInstance().AudioQuality);
                        }
                        else
                        {
                            mTRTCCloud.stopLocalAudio();
                        }
                    }));
                }
            }
            catch (System.Exception exp)
            {
                _logger.Error(exp.Message + exp.StackTrace);
            }
        }

        /// <summary>
        /// As with audio, true starts local video and false stops it. Starting goes through
        /// StartLocalVideo, which only opens the preview for anchors.
        /// </summary>
        private void MuteLocalVideo(MuteVideoSetting setting)
        {
            try {
                if (setting != null)
                {
                    this.Invoke(new Action(() =>
                    {
                        baseSetting.openLocalVideo = setting.mute;
                        if (setting.mute)
                        {
                            StartLocalVideo(roleType);
                        }
                        else
                        {
                            StopLocalVideo();
                        }
                    }));
                }

            }
            catch (System.Exception exp)
            {
                _logger.Error(exp.Message + exp.StackTrace);
            }
        }

        /// <summary>
        /// Hides the local view but keeps it in lstVideoViews, so starting again only has to make
        /// it visible.
        /// </summary>
        private void StopLocalVideo()
        {
            mTRTCCloud.stopLocalPreview();
            ShowSelfVideo(false);
        }

        /// <summary>
        /// Device names serve as both the name and the id, because LiveDevicesSelected later finds
        /// a device by name. The current device is found by name as well. When none matches, or the
        /// SDK reports no current device, currentDevicesId keeps its default.
        /// </summary>
        private CurrentCameraDeviceViewModel GetCameras()
        {
            var model = new CurrentCameraDeviceViewModel();
            var list = mDeviceManager.getDevicesList(ManageLiteAV.TXMediaDeviceType.TXMediaDeviceTypeCamera);
            var currentDevices = mDeviceManager.getCurrentDevice(ManageLiteAV.TXMediaDeviceType.TXMediaDeviceTypeCamera);
            for (uint i = 0; i < list.getCount(); i++)
            {
                var deviceModel = new DeviceViewModel() { deviceName = list.getDeviceName(i), deviceId = list.getDeviceName(i) };
                model.list.Add(deviceModel);
                if (currentDevices?.getDeviceName() == list.getDeviceName(i))
                {
                    model.currentDevicesId = list.getDeviceName(i);
                }
            }
            return model;
        }

        /// <summary>
        /// Lists the mics the same way as GetCameras, then adds the current mic volume and reports
        /// the mic as open when it is not muted.
        /// </summary>
        private CurrentAudioDeviceViewModel GetMics()
        {
            var model = new CurrentAudioDeviceViewModel();

            var list = mDeviceManager.getDevicesList(ManageLiteAV.TXMediaDeviceType.TXMediaDeviceTypeMic);
            var currentDevices = mDeviceManager.getCurrentDevice(ManageLiteAV.TXMediaDeviceType.TXMediaDeviceTypeMic);
            for (uint i = 0; i < list.getCount(); i++)
            {
                var deviceModel = new DeviceViewModel() { deviceName = list.getDeviceName(i), deviceId = list.getDeviceName(i) };
                model.list.Add(deviceModel);
                if (currentDevices?.getDeviceName() == list.getDeviceName(i))
                {
                    model.currentDevicesId = list.getDeviceName(i);
                }
            }

            model.volumeNumber = (int)mDeviceManager.getCurrentDeviceVolume(ManageLiteAV.TXMediaDeviceType.TXMediaDeviceTypeMic);

            model.isOpenAudio = !mDeviceManager.getCurrentDeviceMute(ManageLiteAV.TXMediaDeviceType.TXMediaDeviceTypeMic);

            return model;
        }

        /// <summary>
        /// Type 0 selects a mic and type 1 a camera; other types are ignored. The page sends back a
        /// device name, which is matched in the SDK list and then set by its PID. If several
        /// devices share a name, each is set in turn and the last one stays.
        /// </summary>
        private void LiveDevicesSelected(LiveDevicesSelectedSetting setting)
        {
            try
            {
                if (setting != null)
                {
                    if (setting.type == 0)
                    {
                        ManageLiteAV.ITRTCDeviceCollection list = mDeviceManager.getDevicesList(ManageLiteAV.TXMediaDeviceType.TXMediaDeviceTypeMic);
                        for (uint i = 0; i < list.getCount(); i++)
                        {
                            if (list.getDeviceName(i).Equals(setting.currentDevicesId))
                            {
                                mDeviceManager.setCurrentDevice(ManageLiteAV.TXMediaDeviceType.TXMediaDeviceTypeMic, list.getDevicePID(i));
                            }
                        }
                    }
                    else if (setting.type == 1)
                    {
                        ManageLiteAV.ITRTCDeviceCollection list = mDeviceManager.getDevicesList(ManageLiteAV.TXMediaDeviceType.TXMediaDeviceTypeCamera);
                        for (uint i = 0; i < list.getCount(); i++)
                        {
                            if (list.getDeviceName(i).Equals(setting.currentDevicesId))
                            {
                                mDeviceManager.setCurrentDevice(ManageLiteAV.TXMediaDeviceType.TXMediaDeviceTypeCamera, list.getDevicePID(i));
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                _logger.Error(exp.Message + exp.StackTrace);
            }
        }

        /// <summary>
        /// Pushes encoder settings to the SDK only when resolution, fps, bitrate or orientation
        /// differ from the stored ones. The new values are always stored, so GetLiveDefaultConfig
        /// reports them.
        /// </summary>
        void VideoEncParam(VideoEncParamSetting setting)
        {
            try
            {
                if (setting != null)
                {
                    ManageLiteAV.TRTCVideoEncParam _param = GetEncParamSetting(setting);

                    ManageLiteAV.TRTCVideoEncParam oldParam = DataManager.GetInstance().videoEncParams;

                    if (oldParam.videoResolution != _param.videoResolution || oldParam.videoFps != _param.videoFps
                     || oldParam.videoBitrate != _param.videoBitrate || oldParam.resMode != _param.resMode)
                    {
                        mTRTCCloud.setVideoEncoderParam(ref _param);
                    }
                    DataManager.GetInstance().videoEncParams = _param;
                }
            }
            catch (System.Exception exp)
            {
                _logger.Error(exp.Message + exp.StackTrace);
            }
        }

        /// <summary>
        /// Parses the page's "W*H" string; an unknown string falls back to 960_720. Any resMode
        /// other than "portrait" becomes landscape. fps and bitrate are copied without range
        /// checks.
        /// </summary>
        private ManageLiteAV.TRTCVideoEncParam GetEncParamSetting(VideoEncParamSetting args)
        {
            ManageLiteAV.TRTCVideoEncParam _param = new ManageLiteAV.TRTCVideoEncParam();
            ManageLiteAV.TRTCVideoResolution videoResolution = ManageLiteAV.TRTCVideoResolution.TRTCVideoResolution_960_720;
            switch (args.resolution)
            {
                case "480*360":
                    videoResolution = ManageLiteAV.TRTCVideoResolution.TRTCVideoResolution_480_360;
                    break;
                case "640*480":
                    videoResolution = ManageLiteAV.TRTCVideoResolution.TRTCVideoResolution_640_480;
                    break;
                case "960*720":
                    videoResolution = ManageLiteAV.TRTCVideoResolution.TRTCVideoResolution_960_720;
                    break;
                case "640*360":
                    videoResolution = ManageLiteAV.TRTCVideoResolution.TRTCVideoResolution_640_360;
                    break;
                case "960*540":
                    videoResolution = ManageLiteAV.TRTCVideoResolution.TRTCVideoResolution_960_540;
                    break;
                case "1280*720":
                    videoResolution = ManageLiteAV.TRTCVideoResolution.TRTCVideoResolution_1280_720;
                    break;
                case "1920*1080":
                    videoResolution = ManageLiteAV.TRTCVideoResolution.TRTCVideoResolution_1920_1080;
                    break;
            }
            _param.videoResolution = (videoResolution);
            _param.videoFps = args.fps;
            _param.videoBitrate = args.bitrate;
            _param.resMode = (args.resMode == "portrait" ? ManageLiteAV.TRTCVideoResolutionMode.TRTCVideoResolutionModePortrait : ManageLiteAV.TRTCVideoResolutionMode.TRTCVideoResolutionModeLandscape);
            return _param;
        }
        /// <summary>
        /// A preference of 0 means Clear and any other value means Smooth. The control mode stays
        /// as stored. The SDK call and the store happen only when the preference changes.
        /// </summary>
        private void VideoQosPreference(VideoQosPreferenceSetting setting)
        {
            try
            {
                if (setting != null)
                {
                    ManageLiteAV.TRTCNetworkQosParam oldParam = DataManager.GetInstance().qosParams;
                    ManageLiteAV.TRTCNetworkQosParam newParam = new ManageLiteAV.TRTCNetworkQosParam();
                    newParam.preference = (setting.preference == 0 ? ManageLiteAV.TRTCVideoQosPreference.TRTCVideoQosPreferenceClear : ManageLiteAV.TRTCVideoQosPreference.TRTCVideoQosPreferenceSmooth);
                    newParam.controlMode = DataManager.GetInstance().qosParams.controlMode;
                    if (oldParam.preference != newParam.preference)
                    {
                        mTRTCCloud.setNetworkQosParam(ref newParam);
                        DataManager.GetInstance().qosParams = newParam;
                    }
                }
            }
            catch (System.Exception exp)
            {
                _logger.Error(exp.Message + exp.StackTrace);
            }
        }

        /// <summary>
        /// Sets the mic volume straight from the page's value.
        /// </summary>
        private void CurrentAudioVolume(AudioVolumeSetting setting)
        {
            try
            {
                if (setting != null)
                {
                    // In integer arithmetic this gives back the input. For example, 50 becomes
                    // 5000 and then 50, for any volume up to uint.MaxValue / 100.
                    uint currentVolume = setting.volume * 100 / 100;
                    mDeviceManager.setCurrentDeviceVolume(ManageLiteAV.TXMediaDeviceType.TXMediaDeviceTypeMic, currentVolume);
                }
            }
            catch(Exception exp)
            {
                _logger.Error(exp.Message + exp.StackTrace);
            }
        }

        /// <summary>
        /// Turning CDN publishing on only sets the mix-transcoding flag, on the UI thread. Turning
        /// it off clears the flag and passes null to setMixTranscodingConfig.
        /// </summary>
        private void OpenCdnPublishing(OpenCDNPublishingSetting setting)
        {
            try
            {
                if (setting != null)
                {
                    baseSetting.openCDNPublishing = setting.isOpen;
                    if (setting.isOpen)
                    {
                        this.Invoke(new Action(() =>
                        {
                            DataManager.GetInstance().isMixTranscoding = true;
                        }));
                    }
                    else
                    {
                        DataManager.GetInstance().isMixTranscoding = false;
                        mTRTCCloud.setMixTranscodingConfig(null);
                    }
                }
            }
            catch(Exception exp)
            {
                _logger.Error(exp.Message + exp.StackTrace);
            }
        }

        /// <summary>
        /// An audience member asks the anchor for a co-host slot. The TimAsyncCommand carries the
        /// page's sn and is registered with CommonService before the C2C "livelink" message is
        /// sent, and it goes along with the send. A null _roomConfig throws here and is logged.
        /// </summary>
        private void StartLiveLink(StartLiveLinkSetting setting, string sn)
        {
            try
            {
                StartLiveLinkIMViewModel param = new StartLiveLinkIMViewModel() { toUserId = roomAnchor };
                param.reason = setting?.reason;
                param.roomId = _roomConfig.id;
                TimAsyncCommand cmd = new TimAsyncCommand(module: js.FromJsId)
                {
                    Id = CommonService.CreateNewTimCommandId(),
                    Sn = sn,
                    Command = "startLiveLink",
                };
                CommonService.AddTimCommand(cmd);
                var data = Galvivel.Windows.Common.ConvertUtil.SerializeObject(param);
                TImSdkService.GetInstance.TIMMsgSendCustomMsg(roomAnchor, TIMSdk.TIMEnum.TIMConvType.kTIMConv_C2C, data, "livelink", cmd, false);
            }
            catch(Exception exp)
            {
                _logger.Error(exp.Message + exp.StackTrace);
            }
        }

        // 主播邀请观众连麦：给观众发连麦邀请消息
        private void InviteLiveLink(IniveLiveLinkSetting setting, string sn)
        {
            // The invitation goes to setting.toUserId, and the command name comes from the view
            // model's own command field.
            try
            {
                IniveLiveLinkViewModel param = new IniveLiveLinkViewModel() { reason = setting?.reason, toUserId = setting?.toUserId, toUserName = setting?.toUserName, roomId = _roomConfig.id };
                TimAsyncCommand cmd = new TimAsyncCommand(module: js.FromJsId)
                {
                    Id = CommonService.CreateNewTimCommandId(),
                    Sn = sn,
                    Command = param.command,
                };
                CommonService.AddTimCommand(cmd);
                var data = Galvivel.Windows.Common.ConvertUtil.SerializeObject(param);
                TImSdkService.GetInstance.TIMMsgSendCustomMsg(param.toUserId, TIMSdk.TIMEnum.TIMConvType.kTIMConv_C2C, data, "livelink", cmd, false);
            }
            catch (Exception exp)
            {
                _logger.Error(exp.Message + exp.StackTrace);
            }
        }

        /// <summary>
        /// An audience member applies the reply to itself. An anchor forwards the reply to the
        /// user, whatever the result, and updates its own records only when the send returns Code
        /// 0.
        /// </summary>
        private void ResponseLiveLink(ResponseLiveLinkViewModel setting, string sn)
        {
            try
            {
                if (roleType == ManageLiteAV.TRTCRoleType.TRTCRoleAudience)
                {
                    DoResponseLiveLink(setting);
                }
                // 主播除了否同意连麦都要告诉观众，观众根据这个消息修改发言权限
                if (roleType == ManageLiteAV.TRTCRoleType.TRTCRoleAnchor)
                {
                    var toUserId = setting.toUserId;
                    // This message carries the numeric roomId of the config, while the other
                    // messages here use the config id.
                    var info = new ResponseLiveLinkViewModel()
                    {
                        reason = setting.reason,
                        result = setting.result,
                        roomId = _roomConfig.roomId.ToString(),
                    };
                    TimAsyncCommand cmd = new TimAsyncCommand(module: js.FromJsId)
                    {
                        Id = CommonService.CreateNewTimCommandId(),
                        Sn = sn,
                        Command = "responseLiveLink",
                    };
                    CommonService.AddTimCommand(cmd);
                    var param = Galvivel.Windows.Common.ConvertUtil.SerializeObject(info);
                    if (TImSdkService.GetInstance.TIMMsgSendCustomMsg(toUserId, TIMSdk.TIMEnum.TIMConvType.kTIMConv_C2C, param, "livelink", cmd, false).Code == 0)
                    {
                        // Only an accepted reply (result 1) with a non-empty target adds a
                        // co-host. The matching notice entry gets status 1 for any reply that was
                        // sent.
                        if (setting.result == 1 && !string.IsNullOrEmpty(toUserId))
                        {
                            hsLiveLinkUsers.Add(toUserId);
                        }
                        NoticeLiveLinkDataViewModel viewModel = _liveLinkUsers.Find(e => e.userId == toUserId);
                        if (viewModel != null)
                        {
                            viewModel.status = 1;
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                _logger.Error(exp.Message + exp.StackTrace);
            }
        }

        // 讨论ResponseLiveLink的处理
        private void DoResponseLiveLink(ResponseLiveLinkViewModel model)
        {
            // A result of 1 makes this client an anchor, and any other result makes it an audience
            // member. roleType is assigned before SwichRole runs, which matters because
            // StartLocalVideo reads the field. A missing toUserId is stored as "".
            if (model != null)
            {
                roleType = model.result == 1 ? ManageLiteAV.TRTCRoleType.TRTCRoleAnchor : ManageLiteAV.TRTCRoleType.TRTCRoleAudience;
                SwichRole(roleType);

                string excuteUserId = string.IsNullOrEmpty(model.toUserId) ? "" : model.toUserId;
                if (model.result == 1)// 同意
                {
                    if (!hsLiveLinkUsers.Contains(excuteUserId))
                    {
                        hsLiveLinkUsers.Add(excuteUserId);
                    }
                }
                else// 拒绝
                {
                    if (hsLiveLinkUsers.Contains(excuteUserId))
                    {
                        hsLiveLinkUsers.Remove(excuteUserId);
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread through Invoke. An anchor switches role, then starts the preview
        /// and the mic. Any other role switches, then stops audio and the preview.
        /// </summary>
        public void SwichRole(ManageLiteAV.TRTCRoleType role)
        {
            if (mTRTCCloud!=null)
            {
                this.Invoke(new Action(() =>
                {
                    if (role == ManageLiteAV.TRTCRoleType.TRTCRoleAnchor)
                    {
                        mTRTCCloud.switchRole(role);
                        // 如果请求用户同意，则自动打开视频和声音
                        StartLocalVideo(role);
                        mTRTCCloud.startLocalAudio(DataManager.GetInstance().AudioQuality);
                    }
                    else
                    {
                        mTRTCCloud.switchRole(role);
                        // 关闭声音和视频
                        mTRTCCloud.stopLocalAudio();
                        mTRTCCloud.stopLocalPreview();
                        mTRTCCloud.stopLocalAudio();
                    }
                }));
            }
        }

        /// <summary>
        /// Writes the command name and room id into the caller's object, then sends the whole
        /// object as JSON to setting.userId. The receiver's OnTIMReceiveLiveLink acts on it only if
        /// it finds "kickoutUser" and its own room id in the JSON.
        /// </summary>
        private void KickoutUser(KickoutUserSettings setting, string sn)
        {
            try
            {
                setting.command = "kickoutUser";
                setting.roomId = _roomConfig.id;
                TimAsyncCommand cmd = new TimAsyncCommand(module: js.FromJsId)
                {
                    Id = CommonService.CreateNewTimCommandId(),
                    Sn = sn,
                    Command = setting.command,
                };
                CommonService.AddTimCommand(cmd);
                var param = Galvivel.Windows.Common.ConvertUtil.SerializeObject(setting);
                TImSdkService.GetInstance.TIMMsgSendCustomMsg(setting.userId, TIMSdk.TIMEnum.TIMConvType.kTIMConv_C2C, param, "livelink", cmd, false);
            }
            catch (Exception exp)
            {
                _logger.Error(exp.Message + exp.StackTrace);
            }
        }

        /// <summary>
        /// Values are compared by ToString(). Mirror is on only for "1". Rotate accepts "0" to "3",
        /// which map to 0, 90, 180 and 270 degrees; other values leave the rotation as it was.
        /// bgMusic carries a JSON string, and AIDenoise turns the SDK's noise suppression on for
        /// "1" and off otherwise.
        /// </summary>
        private void UpdateConfigSetting(LiveUpdateConfigSetting setting)
        {
            try
            {
                if (setting != null)
                {
                    switch (setting.type)
                    {
                        case "mirror":
                            if (setting.value.ToString() == "1")
                            {
                                DataManager.GetInstance().isLocalVideoMirror = true;
                            }
                            else
                            {
                                DataManager.GetInstance().isLocalVideoMirror = false;
                            }
                            break;
                        case "rotate":
                            if (setting.value.ToString() == "0")
                            {
                                DataManager.GetInstance().videoRotation = ManageLiteAV.TRTCVideoRotation.TRTCVideoRotation0;
                            }
                            else if (setting.value.ToString() == "1")
                            {
                                DataManager.GetInstance().videoRotation = ManageLiteAV.TRTCVideoRotation.TRTCVideoRotation90;
                            }
                            else if (setting.value.ToString() == "2")
                            {
                                DataManager.GetInstance().videoRotation = ManageLiteAV.TRTCVideoRotation.TRTCVideoRotation180;
                            }
                            else if (setting.value.ToString() == "3")
                            {
                                DataManager.GetInstance().videoRotation = ManageLiteAV.TRTCVideoRotation.TRTCVideoRotation270;
                            }
                            break;
                        case "bgMusic":
                            var bgSetting = Galvivel.Windows.TIMSdk.Util.JsonExtension.StringToObject<BgMusicSetting>(setting.value.ToString());
                            // A setting with a URL starts the track on the UI thread, then sets
                            // volume, speed and pitch in that order. A setting with no URL, or one
                            // that cannot be parsed, stops the tracked music id.
                            if (bgSetting != null && !string.IsNullOrEmpty(bgSetting.url))
                            {
                                mBGMParam.path = bgSetting.url;
                                mBGMParam.loopCount = bgSetting.loopCount;
                                this.Invoke(new Action(() =>
                                {
                                    audioEffectManager.startPlayMusic(mBGMParam);
                                    audioEffectManager.setAllMusicVolume(((int)bgSetting.volume));
                                    audioEffectManager.setMusicSpeedRate(mBGMParam.id, bgSetting.speedRate);
                                    audioEffectManager.setMusicPitch(mBGMParam.id, bgSetting.pitch);
                                }));
                            }
                            else
                            {
                                audioEffectManager.stopPlayMusic(mBGMParam.id);
                            }
                            break;
                        case "AIDenoise":
                            if (setting.value.ToString() == "1")
                            {
                                string enableANSStr = "{\"api\":\"enableAudioANS\",\"params\":{\"enable\":1}}";
                                mTRTCCloud.callExperimentalAPI(enableANSStr);
                            }
                            else
                            {
                                string enableANSStr = "{\"api\":\"enableAudioANS\",\"params\":{\"enable\":0}}";
                                mTRTCCloud.callExperimentalAPI(enableANSStr);
                            }
                            break;
                        default:
                            break;
                    }
                    // The local render parameters are reapplied after every type, including
                    // unknown ones, so the mirror and rotation changes above take effect.
                    ManageLiteAV.TRTCRenderParams _render = DataManager.GetInstance().GetRenderParams();
                    mTRTCCloud.setLocalRenderParams(ref _render);
                }
            }
            catch (Exception exp)
            {
                _logger.Error(exp.Message + exp.StackTrace);
            }
        }

        // SDK回调
        #region SDK回调

        public void onEnterRoom(int result)
        {

            // Unmuting the local audio and the Big stream on success undoes the mutes that Uninit
            // applies.
            this.Invoke(new Action(() =>
            {
                // result返回的是加入房间所消耗的 ms 数
                if (result >= 0)
                {
                    mTRTCCloud.muteLocalAudio(false);
                    mTRTCCloud.muteLocalVideo(ManageLiteAV.TRTCVideoStreamType.TRTCVideoStreamTypeBig, false);
                    mIsEnterSuccess = true;
                }
                else
                {
                    // 进入房间失败
                    mIsEnterSuccess = false;
                    // A failed entry leaves mIsEnterSuccess false, so ExitRoom will call
                    // onExitRoom directly instead of asking the SDK to exit.
                    ShowMessage("进房失败，请重试");
                }
            }));
        }

        /// <summary>
        /// No window handle is given to startRemoteView. AddVideoView registers a TXLiteAVVideoView
        /// under the same user and stream key, and RemoveVideoView unregisters it when the stream
        /// goes away.
        /// </summary>
        public void onUserVideoAvailable(String userId, bool available)
        {
            this.Invoke(new Action(() =>
            {
                if (available)
                {
                    mTRTCCloud.startRemoteView(userId, ManageLiteAV.TRTCVideoStreamType.TRTCVideoStreamTypeBig, IntPtr.Zero);
                    AddVideoView(userId, ManageLiteAV.TRTCVideoStreamType.TRTCVideoStreamTypeBig);
                }
                else
                {
                    mTRTCCloud.stopRemoteView(userId, ManageLiteAV.TRTCVideoStreamType.TRTCVideoStreamTypeBig);
                    RemoveVideoView(userId, ManageLiteAV.TRTCVideoStreamType.TRTCVideoStreamTypeBig);
                }
            }));
        }

        /// <summary>
        /// Works like onUserVideoAvailable, for the Sub stream. AddVideoView always puts a Sub
        /// stream into the main panel.
        /// </summary>
        public void onUserSubStreamAvailable(string userId, bool available)
        {
            this.Invoke(new Action(() =>
            {
                if (available)
                {
                    mTRTCCloud.startRemoteView(userId, ManageLiteAV.TRTCVideoStreamType.TRTCVideoStreamTypeSub, IntPtr.Zero);
                    AddVideoView(userId, ManageLiteAV.TRTCVideoStreamType.TRTCVideoStreamTypeSub);
                }
                else
                {
                    mTRTCCloud.stopRemoteView(userId, ManageLiteAV.TRTCVideoStreamType.TRTCVideoStreamTypeSub);
                    RemoveVideoView(userId, ManageLiteAV.TRTCVideoStreamType.TRTCVideoStreamTypeSub);
                }
            }));
        }

        /// <summary>
        /// Adds the view only when its key is new and the main panel is empty, which places the
        /// anchor's own camera large. The strip is shown only when more than one view exists,
        /// whether or not a view was added.
        /// </summary>
        private void AddMainCustomVideoView(string userId, ManageLiteAV.TRTCVideoStreamType streamType, bool local = false)
        {
            string key = string.Format("{0}_{1}", userId, streamType);
            if (lstVideoViews.All(e => e.Id != key) && MainVideoContainer.Controls.Count == 0)
            {
                TXLiteAVVideoView videoView = new TXLiteAVVideoView(key);
                videoView.DoubleClick += OnMouseDoubleClick;
                videoView.RegEngine(userId, streamType, mTRTCCloud, isLocal: local);
                videoView.SetRenderMode(DataManager.GetInstance().videoFillMode);
                // The view is sized to the panel before docking it to fill.
                videoView.Size = new System.Drawing.Size(MainVideoContainer.Width, MainVideoContainer.Height);
                videoView.BackColor = System.Drawing.Color.Black;
                MainVideoContainer.Controls.Add(videoView);
                videoView.Dock = DockStyle.Fill;

                var model = new VideoControlModel()
                {
                    Id = key,
                    VideoView = videoView,
                    IsLargeWindow = true,
                    UserId = userId,
                    VideoStreamType = streamType,
                };

                lstVideoViews.Add(model);
            }
            SubVideoContainer.Visible = lstVideoViews.Count > 1;
        }

        /// <summary>
        /// Unregisters the view, removes it from whichever panel holds it and drops its entry. If
        /// it was the large view, the first Sub-stream view, or else the first remaining view, is
        /// promoted. Example: with [A large, B Big, C Sub], removing A promotes C.
        /// </summary>
        private void RemoveVideoView(String userId, ManageLiteAV.TRTCVideoStreamType streamType, bool local=false)
        {
            string key = string.Format("{0}_{1}", userId, streamType);

            var viewModel = lstVideoViews.Find(e => e.Id == key);
            if (viewModel == null)
                return;

            viewModel.VideoView.RemoveEngine(mTRTCCloud);
            if (MainVideoContainer.Controls.Contains(viewModel.VideoView))
            {
                MainVideoContainer.Controls.Remove(viewModel.VideoView);
            }
            else if (SubVideoContainer.Controls.Contains(viewModel.VideoView))
            {
                SubVideoContainer.Controls.Remove(viewModel.VideoView);
            }
            lstVideoViews.Remove(viewModel);

            if (viewModel.IsLargeWindow)
            {
                var subViewModel =
                    lstVideoViews.Find(m => m.VideoStreamType == ManageLiteAV.TRTCVideoStreamType.TRTCVideoStreamTypeSub);
                if (subViewModel == null && lstVideoViews.Count > 0)
                {
                    subViewModel = lstVideoViews[0];
                }
                if (subViewModel != null)
                {
                    SwitchToLargeWindow(subViewModel);
                }
            }

            // One view fills the main panel, so the strip is hidden unless at least two views
            // remain.
            SubVideoContainer.Visible = lstVideoViews.Count > 1;
        }

        /// <summary>
        /// A Sub stream always takes the main panel, and the current large view is demoted to the
        /// strip. Any other stream is made large only when no view is large yet. Example: the local
        /// camera is large and a remote share arrives, so the camera moves to the strip and the
        /// share fills the main panel.
        /// </summary>
        private void AddVideoView(string userId, ManageLiteAV.TRTCVideoStreamType streamType, bool local = false)
        {
            string key = string.Format("{0}_{1}", userId, streamType);
            var videoView = new TXLiteAVVideoView(key);
            videoView.DoubleClick += OnMouseDoubleClick;
            videoView.RegEngine(userId, streamType, mTRTCCloud, isLocal: local);
            videoView.SetRenderMode(DataManager.GetInstance().videoFillMode);
            videoView.Margin = new Padding(5, 5, 5, 5);
            // This is true both for an empty list and for a list where every view sits in the
            // strip.
            var isLargeView = lstVideoViews.Count == 0 || lstVideoViews.All(ev => ev.IsLargeWindow == false);
            var model = new VideoControlModel()
            {
                Id = key,
                UserId = userId,
                VideoStreamType = streamType,
                IsLargeWindow = isLargeView,
                VideoView = videoView
            };
            // A second view needs the strip, so it is shown as soon as the list already holds a
            // view.
            if (lstVideoViews.Count > 0)
            {
                SubVideoContainer.Visible = true;
            }
            if (streamType == ManageLiteAV.TRTCVideoStreamType.TRTCVideoStreamTypeSub)
            {
                var largeView = lstVideoViews.Find(e => e.IsLargeWindow == true);
                if (largeView != null)
                {
                    SwitchToSmallWindow(largeView);
                }
                model.IsLargeWindow = true;

                MainVideoContainer.Controls.Add(videoView);
                videoView.Dock = DockStyle.Fill;
            }
            else
            {
                if (isLargeView)
                {

                    MainVideoContainer.Controls.Add(videoView);
                    videoView.Dock = DockStyle.Fill;

                }
                else
                {

                    SubVideoContainer.Controls.Add(videoView);
                    videoView.Dock = DockStyle.Left;

                }
            }
            // The entry is added last, so the checks above see only the views that existed before.
            lstVideoViews.Add(model);
        }

        /// <summary>
        /// Double-clicking a strip view swaps it with the large view. Double-clicking the large
        /// view does nothing.
        /// </summary>
        private void OnMouseDoubleClick(object sender, EventArgs e)
        {
            var view = sender as TXLiteAVVideoView;
            if (view == null)
                return;

            var id = view.Id;
            VideoControlModel viewModel = lstVideoViews.Find(ev => ev.Id == id);
            if (viewModel != null)
            {
                if (viewModel.IsLargeWindow)
                {
                    return;
                }
                else
                {
                    VideoControlModel largeViewModel = lstVideoViews.Find(ev => ev.IsLargeWindow == true);
                    if (largeViewModel != null)
                    {
                        this.SwichWindow(viewModel, largeViewModel);
                    }
                }
            }
            return;
        }

        /// <summary>
        /// Marks the view small, sizes it to the 200×130 minimum and docks it left in the strip,
        /// showing the strip if it was hidden.
        /// </summary>
        private void SwitchToSmallWindow(VideoControlModel model)
        {
            SubVideoContainer.Visible = true;
            model.IsLargeWindow = false;
            MainVideoContainer.Controls.Remove(model.VideoView);
            model.VideoView.Height = minHeight;
            model.VideoView.Width = minWidth;
            SubVideoContainer.Controls.Add(model.VideoView);
            model.VideoView.Dock = DockStyle.Left;
        }

        /// <summary>
        /// The reverse of SwitchToSmallWindow: the view is sized to the main panel and docked to
        /// fill it.
        /// </summary>
        private void SwitchToLargeWindow(VideoControlModel model)
        {
            model.IsLargeWindow = true;
            SubVideoContainer.Controls.Remove(model.VideoView);
            model.VideoView.Height = MainVideoContainer.Height;
            model.VideoView.Width = MainVideoContainer.Width;
            MainVideoContainer.Controls.Add(model.VideoView);
            model.VideoView.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// The view passed as small becomes large, and the one passed as large moves to the strip.
        /// Both are removed from their panels before either is re-added. Invoke blocks the caller
        /// until the swap is done.
        /// </summary>
        private void SwichWindow(VideoControlModel small, VideoControlModel large)
        {
            this.Invoke(new Action(() =>
            {
                MainVideoContainer.Controls.Remove(large.VideoView);
                SubVideoContainer.Controls.Remove(small.VideoView);

                MainVideoContainer.Controls.Add(small.VideoView);
                small.IsLargeWindow = true;
                small.VideoView.Dock = DockStyle.Fill;

                large.IsLargeWindow = false;
                large.VideoView.Size = new System.Drawing.Size(minWidth, minHeight);
                SubVideoContainer.Controls.Add(large.VideoView);
                large.VideoView.Dock = DockStyle.Left;
            }));
        }

        private void FrmBroadcast_Load(object sender, EventArgs e)
        {
            // The form is maximised when it loads, even though the designer fixes the border and
            // turns off Sizable.
            this.WindowState = FormWindowState.Maximized;
        }

        /// <summary>
        /// Sets _roomConfig and CurrentRoomId before the permission check, so both stay set even
        /// when entry is refused. A null permission result shows a retry message. A blacklisted or
        /// locked room shows the same notice, and any other refusal returns silently.
        /// </summary>
        public void EnterRoom(OpenBroadcastConfig config)
        {
            _roomConfig = config;
            AppBaseConfig.Instance.CurrentRoomId = config.roomId.ToString();
            BroadcastRoomPropertyViewModel isallow = CommonApi.CheckUserAllowEnterBroadcastRoom(config.id);
            if (isallow == null)
            {
                ShowMessage("进入房间失败，请稍后重试");
                return;
            }

            if (!isallow.AllowEnter)
            {
                if (isallow.InBlacklist)
                {
                    ShowMessage("主播没开放这个房间噢，如需进入请联系在线客服");
                }
                else if (isallow.IsEncriptyRoom)
                {
                    ShowMessage("主播没开放这个房间噢，如需进入请联系在线客服");
                }
                return;
            }

            var currentHumanId = string.IsNullOrEmpty(AppBaseConfig.Instance?.UserInfo?.id) ? AppBaseConfig.Instance?.UserInfo?.caId : AppBaseConfig.Instance?.UserInfo?.id;
            this.currentHumanId = currentHumanId;
            // If an earlier entry was reported but never reported as a leave, a leave (type 2) is
            // sent for it first, and the map is cleared so the Add below does not hit a duplicate
            // key.
            if (!string.IsNullOrEmpty(roomId) && dicUserIsLeave.ContainsKey(roomId) && !dicUserIsLeave[roomId])
            {
                CommonApi.ReportUserEnterBroadcastRoom(roomId, currentHumanId, randomStamp, 2);
                dicUserIsLeave.Clear();
            }
            // Split always returns at least one element, so the first owner name is taken even for
            // an empty roomOwner, giving "". A null roomOwner throws here.
            var roomUsernameList = config.roomOwner.Split(',').ToList();
            if (roomUsernameList.Count > 0)
            {
                roomAnchor = roomUsernameList[0];
            }
            roleType = roomUsernameList.Contains(currentHumanId) ? ManageLiteAV.TRTCRoleType.TRTCRoleAnchor : ManageLiteAV.TRTCRoleType.TRTCRoleAudience;

            roomId = config.roomId.ToString();
            randomStamp = Guid.NewGuid().ToString("n");
            // Type 1 reports the entry; ExitRoom later sends type 2 with the same randomStamp.
            CommonApi.ReportUserEnterBroadcastRoom(config.roomId.ToString(), currentHumanId, randomStamp, 1);
            dicUserIsLeave.Add(roomId, false);
            DoEnterRoom(config.roomId.ToString(), config.avChatRoomId);
        }

        // 进入room
        private void DoEnterRoom(String roomId, String avChatroomId)
        {
            this.CurrentConversationId = avChatroomId;
            uint _roomId;
            // The room id must parse as a uint. For example, "5000000000" fails, and the message
            // names the limit of 4294967295.
            bool isSuccess = uint.TryParse(roomId, out _roomId);
            if (!isSuccess)
            {
                ShowMessage($"目前支持的最大房间号为{uint.MaxValue}");
                return;
            }
            try
            {
                if (DataManager.GetInstance().isUseProxy)
                {
                    ManageLiteAV.ITXNetworkProxy _proxy = ManageLiteAV.ITXNetworkProxy.createTXNetworkProxy();
                    // Socks5 代理
                    _proxy.setSocks5Proxy(DataManager.GetInstance().socks5ProxyIp, DataManager.GetInstance().socks5ProxyPort, "", "");
                    ManageLiteAV.ITXNetworkProxy.destroyTXNetworkProxy(_proxy);
                }

                // The IM group is joined before the TRTC room, so live-link messages can arrive
                // while entry is still in progress.
                TImSdkService.GetInstance.TIMGroupJoin(avChatroomId, "进入直播群");
                // The TIM signature's userId is preferred, with the profile id as a fallback. The
                // signature is then used as the TRTC userSig.
                string loginUserId = string.IsNullOrEmpty(AppBaseConfig.Instance.SystemConfigs?.TimUserSig?.userId) ? AppBaseConfig.Instance?.UserInfo?.id : AppBaseConfig.Instance.SystemConfigs?.TimUserSig?.userId;
                string timSig = AppBaseConfig.Instance.SystemConfigs.TimUserSig.userSig;

                ManageLiteAV.TRTCParams _params = new ManageLiteAV.TRTCParams();
                _params.sdkAppId = AppBaseConfig.Instance.SystemConfigs.ImAppKey;
                _params.roomId = _roomId;
                _params.userId = loginUserId;
                _params.strRoomId = roomId;
                _params.userSig = timSig;
                _params.privateMapKey = "";
                _params.businessInfo = "";
                // role 是角色类型，TRTCRoleAnchor 为主播，观众默认为 TRTCRoleAudience。
                _params.role = roleType;

                if (DataManager.GetInstance().pureAudioStyle)
                {
                    _params.businessInfo = "{\"Str_uc_params\":{\"pure_audio_push_mod\": 1}}"; // 直播场景 开启纯音频模式
                }
                else
                {
                    _params.businessInfo = "";
                }
                // enterRoom reports its result later through onEnterRoom. The encoder, QoS, render
                // and mirror settings are applied right after the call.
                mTRTCCloud.enterRoom(ref _params, ManageLiteAV.TRTCAppScene.TRTCAppSceneLIVE);// 进入直播间
                ManageLiteAV.TRTCVideoEncParam _videoEncParams = DataManager.GetInstance().videoEncParams;
                ManageLiteAV.TRTCNetworkQosParam _qosParams = DataManager.GetInstance().qosParams;
                mTRTCCloud.setVideoEncoderParam(ref _videoEncParams);// 设置视频编码参数
                mTRTCCloud.setNetworkQosParam(ref _qosParams);// 设置网络流控相关参数

                ManageLiteAV.TRTCRenderParams _render = DataManager.GetInstance().GetRenderParams();
                mTRTCCloud.setLocalRenderParams(ref _render);
                mTRTCCloud.setVideoEncoderMirror(DataManager.GetInstance().isRemoteVideoMirror);
                if (DataManager.GetInstance().pushSmallVideo)
                {
                    // 画中画开关
                    ManageLiteAV.TRTCVideoEncParam smallVideoEncParam = new ManageLiteAV.TRTCVideoEncParam
                    {
                        videoFps = 15,
                        videoBitrate = 100,
                        videoResolution = ManageLiteAV.TRTCVideoResolution.TRTCVideoResolution_480_480,
                    };
                    mTRTCCloud.enableSmallVideoStream(true, ref smallVideoEncParam);// 开启大小画面双路编码模式(仅限主播端操作，且必须在enterRoom之后执行)
                }

                // mUserId has to be set before StartLocalVideo and ShowSelfVideo, because both
                // build the local view key from it.
                mUserId = _params.userId;
                if (!DataManager.GetInstance().pureAudioStyle)
                {
                    // In pure-audio mode no camera is started. For an audience member,
                    // StartLocalVideo instead stops audio and the preview.
                    StartLocalVideo(roleType);
                }
                // Only a non-audience role gets beauty, a local view in the main panel, and the
                // mic.
                if (_params.role != ManageLiteAV.TRTCRoleType.TRTCRoleAudience)
                {
                    if (DataManager.GetInstance().isOpenBeauty)
                    {
                        mTRTCCloud.setBeautyStyle(DataManager.GetInstance().beautyStyle, (uint)DataManager.GetInstance().beauty,
                            (uint)DataManager.GetInstance().white, (uint)DataManager.GetInstance().ruddiness);
                    }

                    AddMainCustomVideoView(mUserId, ManageLiteAV.TRTCVideoStreamType.TRTCVideoStreamTypeBig, true);
                    // 播放用户自己的画面
                    ShowSelfVideo(true);
                    mTRTCCloud.startLocalAudio(DataManager.GetInstance().AudioQuality);
                    // Mirror is applied only when both the local and the remote mirror flags are
                    // already set.
                    if (DataManager.GetInstance().isLocalVideoMirror)
                    {
                        if (DataManager.GetInstance().isRemoteVideoMirror)
                        {
                            Mirror(true);
                        }
                    }

                }
            }
            catch (Exception exp)
            {
                _logger.Error(exp.Message + "\n" + exp.StackTrace);
            }
        }

        /// <summary>
        /// The parameter is not what is checked; the roleType field decides whether the preview
        /// starts.
        /// </summary>
        private void StartLocalVideo(ManageLiteAV.TRTCRoleType trtcRoleType)
        {
            if (roleType == ManageLiteAV.TRTCRoleType.TRTCRoleAnchor)
            {
                mTRTCCloud.startLocalPreview(IntPtr.Zero);
                ShowSelfVideo(true);
            }
            else
            {
                mTRTCCloud.stopLocalAudio();
                mTRTCCloud.stopLocalPreview();
            }
        }

        /// <summary>
        /// Shows or hides the local camera view by its key. If the view was never added, nothing
        /// happens.
        /// </summary>
        private void ShowSelfVideo(bool visible)
        {
            string key = string.Format("{0}_{1}", mUserId, ManageLiteAV.TRTCVideoStreamType.TRTCVideoStreamTypeBig);
            var selfViewModel = lstVideoViews.Find(e => e.Id == key);
            if (selfViewModel != null)
            {
                selfViewModel.VideoView.Visible = visible;
            }
        }

        // 显示消息
        private void ShowMessage(string message)
        {
            // Invoke blocks the calling thread, often an SDK callback thread, until the modal box
            // is closed.
            this.Invoke(new Action(() =>
            {
                MessageBoxEx.Show(message, "温馨提示");
            }));
        }

        /// <summary>
        /// Sets both mirror flags to the same value, applies encoder mirroring, and reapplies the
        /// local render parameters so the preview follows.
        /// </summary>
        private void Mirror(bool isMirror)
        {
            if (isMirror)
            {
                DataManager.GetInstance().isLocalVideoMirror = true;
                DataManager.GetInstance().isRemoteVideoMirror = true;
                mTRTCCloud.setVideoEncoderMirror(true);
            }
            else
            {
                DataManager.GetInstance().isLocalVideoMirror = false;
                DataManager.GetInstance().isRemoteVideoMirror = false;
                mTRTCCloud.setVideoEncoderMirror(false);
            }
            ManageLiteAV.TRTCRenderParams _render = DataManager.GetInstance().GetRenderParams();
            mTRTCCloud.setLocalRenderParams(ref _render);
        }

        // 销毁
        private void Uninit()
        {
            // Stops all local and remote media and mutes the local tracks. It clears the stream
            // metadata and views, and passes null to setMixTranscodingConfig. RemoveAllRegEngine
            // is static, so it unregisters every TXLiteAVVideoView, not only this form's views.
            if (DataManager.GetInstance().isLocalVideoMirror && DataManager.GetInstance().isRemoteVideoMirror)
            {
                mTRTCCloud.enableCustomVideoCapture(ManageLiteAV.TRTCVideoStreamType.TRTCVideoStreamTypeBig, false);
                mTRTCCloud.enableCustomAudioCapture(false);
            }
            // 退出房间
            mTRTCCloud.stopAllRemoteView();
            mTRTCCloud.stopLocalPreview();
            mTRTCCloud.stopLocalAudio();
            mTRTCCloud.muteLocalAudio(true);
            mTRTCCloud.muteLocalVideo(ManageLiteAV.TRTCVideoStreamType.TRTCVideoStreamTypeBig, true);
            // 清除动态视频流组合
            mMixStreamVideoMeta.Clear();
            TXLiteAVVideoView.RemoveAllRegEngine();
            lstVideoViews.Clear();
            mTRTCCloud.setMixTranscodingConfig(null);
        }

        /// <summary>
        /// Every error is logged, but a popup appears only when the code differs from the last one
        /// shown. Screen-share, device and capture errors get their own texts, and any other code
        /// shows its number and message.
        /// </summary>
        public void onError(ManageLiteAV.TXLiteAVError errCode, String errMsg, IntPtr arg)
        {
            Log.E($"errCode : {errCode}, errMsg : {errMsg}, arg = {arg}");
            if (trtcSdkLastShowErrorCode != errCode)
            {
                if (errCode == ManageLiteAV.TXLiteAVError.ERR_SERVER_CENTER_ANOTHER_USER_PUSH_SUB_VIDEO
                    || errCode == ManageLiteAV.TXLiteAVError.ERR_SERVER_CENTER_NO_PRIVILEDGE_PUSH_SUB_VIDEO
                    || errCode == ManageLiteAV.TXLiteAVError.ERR_SERVER_CENTER_INVALID_PARAMETER_SUB_VIDEO)
                {
                    ShowMessage("屏幕分享发起失败，是否当前已经有人发起了共享！");
                }
                else if (errCode == ManageLiteAV.TXLiteAVError.ERR_MIC_START_FAIL
                    || errCode == ManageLiteAV.TXLiteAVError.ERR_CAMERA_START_FAIL
                    || errCode == ManageLiteAV.TXLiteAVError.ERR_SPEAKER_START_FAIL)
                {
                    ShowMessage("麦克风/摄像头/扬声器异常或被其它程序占用，请检查本地电脑设备！");
                }
                else if (errCode == ManageLiteAV.TXLiteAVError.ERR_SCREEN_CAPTURE_START_FAIL || errCode == ManageLiteAV.TXLiteAVError.ERR_SCREEN_CAPTURE_STOPPED)
                {
                    ShowMessage("分享屏幕失败，请重试！");
                }
                else
                {
                    ShowMessage(String.Format("直播SDK出错[err:{0},msg:{1}]", errCode, errMsg));
                }
                trtcSdkLastShowErrorCode = errCode;
            }
        }
        // TRTC SDK 出现的警告
        public void onWarning(ManageLiteAV.TXLiteAVWarning warningCode, String warningMsg, IntPtr arg)
        {
            // Warnings are logged each time. Only missing mic, camera or speaker warnings get a
            // popup, and each new code is remembered so it is not shown twice in a row.
            Log.I("warningCode : " + warningCode + ", warningMsg : " + warningMsg + ", arg = " + arg);
            if (trtcSdkLastShowWarningCodeCode != warningCode)
            {
                if (warningCode == ManageLiteAV.TXLiteAVWarning.WARNING_MICROPHONE_DEVICE_EMPTY)
                {
                    ShowMessage("Warning: 未检出到麦克风，请检查本地电脑设备。");
                }
                else if (warningCode == ManageLiteAV.TXLiteAVWarning.WARNING_CAMERA_DEVICE_EMPTY)
                {
                    ShowMessage("Warning: 未检出到摄像头，请检查本地电脑设备。");
                }
                else if (warningCode == ManageLiteAV.TXLiteAVWarning.WARNING_SPEAKER_DEVICE_EMPTY)
                {
                    ShowMessage("Warning: 未检出到扬声器，请检查本地电脑设备。");
                }

                trtcSdkLastShowWarningCodeCode = warningCode;
            }
        }
        // 退出房间
        public void onExitRoom(int reason)
        {
            // ExitRoom also calls this directly when entry never succeeded. Raising
            // ExitBroadcastRoom closes any form still bound to it.
            mIsEnterSuccess = false;
            DataManager.GetInstance().enterRoom = false;
            EventHelper.ExitBroadcastRoom?.Invoke();
        }

        public void onSwitchRole(ManageLiteAV.TXLiteAVError errCode, string errMsg)
        {

        }

        public void onSwitchRoom(ManageLiteAV.TXLiteAVError errCode, string errMsg)
        {

        }
        // 连麦其他房间结果回调，errcode = 0代表成功，其余代表失败，请参考TXLiteAVError处理
        public void onConnectOtherRoom(string userId, ManageLiteAV.TXLiteAVError errCode, string errMsg)
        {

        }
        // 退出连麦结果回调，errcode = 0代表成功，其余代表失败，请参考TXLiteAVError处理
        public void onDisconnectOtherRoom(ManageLiteAV.TXLiteAVError errCode, string errMsg)
        {

        }
        // 有新用户加入
        public void onRemoteUserEnterRoom(string userId)
        {
            // Runs on the UI thread, so mRemoteUsers and mPKUsers are only changed from that
            // thread.
            this.Invoke(new Action(() =>
            {
                mRemoteUsers.Add(new RemoteUserInfo
                {
                    userId = userId,
                    position = -1,
                });
                OnPKUserEnter(userId);
            }));
        }

        /// <summary>
        /// Every co-host record for the user is marked as entered, not just the first.
        /// </summary>
        void OnPKUserEnter(string userId)
        {
            foreach (PKUserInfo info in mPKUsers.Cast<PKUserInfo>().Where(info => info.userId.Equals(userId)))
            {
                info.isEnterRoom = true;
                Log.I("连麦用户[" + userId + "]进入房间");
            }
        }

        // 有用户离开
        public void onRemoteUserLeaveRoom(String userId, int reason)
        {

        }

        public void onUserAudioAvailable(String userId, bool available)
        {
            Log.I("onUserAudioAvailable : userId = " + userId + ", available = " + available);
        }

        /**
         * 首帧画面到达的回调
         *
         * @param userId         远程主播的 ID
         * @param streamType     大画面 | 小画面 | 辅流
         * @param width          画面宽度
         * @param height         画面高度
         */
        public void onFirstVideoFrame(String userId, ManageLiteAV.TRTCVideoStreamType streamType, int width, int height)
        {
        }

        /**
         * 首帧声音到达的回调
         *
         * @param userId 远程主播的 ID
         */
        public void onFirstAudioFrame(String userId)
        {
        }

        /**
         * 第一帧本地视频帧发送回调
         *
         * @param streamType 视频类型：小画面 | 辅路直播 | 大画面
         */
        public void onSendFirstLocalVideoFrame(ManageLiteAV.TRTCVideoStreamType streamType)
        {
        }

        /**
         * 第一帧本地音频帧发送回调
         */
        public void onSendFirstLocalAudioFrame()
        {
        }

        /**
         * 用户视频状态发生变化
         *
         * @param userId     用户标识
         * @param streamType 视频流类型
         * @param status     流状态
         * @param reason     变更原因
         */
        public void onRemoteVideoStatusUpdated(String userId, ManageLiteAV.TRTCVideoStreamType streamType, ManageLiteAV.TRTCAVStatusType status, ManageLiteAV.TRTCAVStatusChangeReason reason, IntPtr extrainfo)
        {
        }

        /**
         * 网络质量: 统计当前网络的上行和下行质量
         *
         * @param localQuality  上行网络质量
         * @param remoteQuality 下行网络质量
         */
        public void onNetworkQuality(ManageLiteAV.TRTCQualityInfo localQuality, ManageLiteAV.TRTCQualityInfo[] remoteQuality, uint remoteQualityCount)
        {
        }

        /**
         * 技术指标统计回调
         */
        public void onStatistics(ManageLiteAV.TRTCStatistics statis)
        {
        }

        /**
         * 连接服务器失败
         */
        public void onConnectionLost()
        {
            // This and the two reconnect callbacks below only show a blocking message; the SDK
            // does the reconnecting.
            ShowMessage("网络异常，请重试");
        }

        /**
         * 正在重连服务器
         */
        public void onTryToReconnect()
        {
            ShowMessage("尝试重进房...");
        }

        /**
         * 连接服务器恢复
         */
        public void onConnectionRecovery()
        {
            ShowMessage("网络恢复，重进房成功");
        }

        /**
         * 测速结果回调
         *
         * @param currentResult 当前ip测速结果
         * @param finishedCount 已经完成测速的IP数量
         * @param totalCount 总共需要测速的IP数量
         */

        public void onSpeedTest(ManageLiteAV.TRTCSpeedTestResult currentResult, uint finishedCount, uint totalCount)
        {
        }

        /**
         * 测速结果回调，所有IP的整体测速结果
         *
         * @param result 所有ip的整体测速结果
         */
        public void onSpeedTestResult(ManageLiteAV.TRTCSpeedTestResult result)
        {
        }

        public void onCameraDidReady()
        {

        }

        public void onMicDidReady()
        {

        }

        public void onUserVoiceVolume(ManageLiteAV.TRTCVolumeInfo[] userVolumes, uint userVolumesCount, uint totalVolume)
        {

        }

        public void onDeviceChange(String deviceId, ManageLiteAV.TXMediaDeviceType type, ManageLiteAV.TRTCDeviceState state)
        {

        }

        public void onAudioDeviceCaptureVolumeChanged(uint volume, bool muted)
        {

        }

        public void onAudioDevicePlayoutVolumeChanged(uint volume, bool muted)
        {

        }

        public void onTestMicVolume(uint volume)
        {

        }

        public void onTestSpeakerVolume(uint volume)
        {

        }
        // 接收自定义消息
        public void onRecvCustomCmdMsg(string userId, int cmdID, uint seq, byte[] msg, uint msgSize)
        {
        }

        // 丢失自定义消息回调
        public void onMissCustomCmdMsg(string userId, int cmdId, int errCode, int missed)
        {

        }

        public void onRecvSEIMsg(string userId, byte[] message, uint msgSize)
        {
        }

        public void onStartPublishing(int errCode, string errMsg)
        {

        }

        public void onStopPublishing(int errCode, string errMsg)
        {

        }

        public void onStartPublishCDNStream(int errCode, string errMsg)
        {

        }

        public void onStopPublishCDNStream(int errCode, string errMsg)
        {

        }

        public void onSetMixTranscodingConfig(int errCode, string errMsg)
        {

        }

        public void onStartPublishMediaStream(string taskId, int code, string message, IntPtr extraInfo)
        {

        }

        public void onUpdatePublishMediaStream(string taskId, int code, string message, IntPtr extraInfo)
        {

        }

        public void onStopPublishMediaStream(string taskId, int code, string message, IntPtr extraInfo)
        {

        }

        public void onCdnStreamStateChanged(string cdnUrl, int status, int code, string msg, nint extraInfo)
        {

        }

        public void onScreenCaptureStarted()
        {

        }

        public void onScreenCapturePaused(int reason)
        {

        }

        public void onScreenCaptureResumed(int reason)
        {

        }

        public void onScreenCaptureStoped(int reason)
        {
            // Resets the same state as a manual stop and informs the page. stopScreenCapture is
            // not called, and no metadata is removed.
            mIsSetScreenSuccess = false;
            baseSetting.shareScreen = false;
            CancelShareScreen();
        }

        public void onScreenCaptureCovered()
        {

        }

        public void onLocalRecordBegin(int errCode, string storagePath)
        {

        }

        public void onLocalRecording(int duration, string storagePath)
        {

        }

        public void onLocalRecordComplete(int errCode, string storagePath)
        {

        }

        public void onSnapshotComplete(string userId, ManageLiteAV.TRTCVideoStreamType streamType,
            byte[] data, uint length, uint width, uint height, ManageLiteAV.TRTCVideoPixelFormat format)
        {

        }

        public void onUserEnter(string userId)
        {

        }

        public void onUserExit(string userId, int reason)
        {

        }

        public void onAudioEffectFinished(int effectId, int code)
        {

        }

        public void onPlayBGMBegin(ManageLiteAV.TXLiteAVError errCode)
        {

        }

        public void onPlayBGMProgress(uint progressMS, uint durationMS)
        {

        }

        public void onPlayBGMComplete(ManageLiteAV.TXLiteAVError errCode)
        {

        }
        #endregion SDK回调

        /// <summary>
        /// Unbinding comes before ExitRoom, so the ExitBroadcastRoom raised by onExitRoom no longer
        /// reaches CloseBroadcastWindow on this closing form. ExitRoom still needs mTRTCCloud and
        /// js, so it runs before they are nulled and released.
        /// </summary>
        private void FrmBroadcast_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Tells other listeners this window is closing, with event type "2002" and an empty
            // view.
            EventHelper.BroadcastWindowEvent?.Invoke(new { WindowEventType = "2002", CurrentView = "" });
            
            UnBindEvent();
            ExitRoom();
            if (mTRTCCloud != null)
            {
                mTRTCCloud.removeCallback(this);
                mTRTCCloud.setLogCallback(null);
                mTRTCCloud = null;
            }
            mDeviceManager = null;
            audioEffectManager = null;
            js.Release();
        }

        /// <summary>
        /// 退出房间
        /// </summary>
        public void ExitRoom()
        {
            // An anchor kicks its co-hosts before Uninit. The SDK exit is requested only after a
            // successful entry; otherwise onExitRoom is called directly. The IM group is quit, and
            // the leave is reported with the entry's randomStamp when all three ids are set.
            mTRTCCloud.stopSystemAudioLoopback();
            if (roleType == ManageLiteAV.TRTCRoleType.TRTCRoleAnchor)
            {
                AnchorLeaveKickUsers();
            }
            Uninit();
            if (mIsEnterSuccess)
            {
                mTRTCCloud.exitRoom();
            }
            else
            {
                onExitRoom(0);
            }
            if (!string.IsNullOrEmpty(this.CurrentConversationId))
            {
                TimAsyncCommand cmd = new TimAsyncCommand(module: js.FromJsId)
                {
                    Id = CommonService.CreateNewTimCommandId(),
                    Sn = "",
                    Command = "quitGroup",
                };
                CommonService.AddTimCommand(cmd);
                TImSdkService.GetInstance.TIMGroupQuit(this.CurrentConversationId, cmd);
            }
            if (!string.IsNullOrEmpty(roomId) && !string.IsNullOrEmpty(this.currentHumanId) && !string.IsNullOrEmpty(this.randomStamp))
            {
                CommonApi.ReportUserEnterBroadcastRoom(roomId, this.currentHumanId, randomStamp, 2);
            }
        }

        /// <summary>
        /// Each co-host gets a "kickoutUser" message with reason "直播结束", addressed by the C2C
        /// target. Each send has its own try, so one failure does not stop the rest.
        /// </summary>
        private void AnchorLeaveKickUsers()
        {
            foreach (var user in hsLiveLinkUsers)
            {
                try
                {
                    KickoutUserSettings model = new KickoutUserSettings()
                    {
                        command = "kickoutUser",
                        roomId = _roomConfig.id,
                        reason = "直播结束"
                    };
                    TimAsyncCommand cmd = new TimAsyncCommand(module: js.FromJsId)
                    {
                        Id = CommonService.CreateNewTimCommandId(),
                        Sn = "",
                        Command = model.command,
                    };
                    CommonService.AddTimCommand(cmd);
					var param = Galvivel.Windows.Common.ConvertUtil.SerializeObject(model);
					TImSdkService.GetInstance.TIMMsgSendCustomMsg(user, TIMSdk.TIMEnum.TIMConvType.kTIMConv_C2C, param, "livelink", cmd, false);
                }
                catch(Exception exp)
                {
                    _logger.Error(exp.Message + exp.StackTrace);
                }
            }
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        public void CloseWindow()
        {
            // Disposes the page's browser and discards any exception from the disposal.
            try
            {
                this.browser?.Dispose(); 
            }
            catch (Exception)
            {
            }
        }

        #region - [工具/转化] -
        /// <summary>
        /// The explicit interface member forwards to the public onSpeedTestResult.
        /// </summary>
        void ManageLiteAV.ITRTCCloudCallback.onSpeedTestResult(ManageLiteAV.TRTCSpeedTestResult result)
        {
            this.onSpeedTestResult(result);
        }

        #endregion
    }
}
