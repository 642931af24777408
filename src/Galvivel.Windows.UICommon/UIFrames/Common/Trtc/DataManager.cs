using ManageLiteAV;

namespace Galvivel.Windows.UICommon.UIFrames.Common.Trtc
{
    /// <summary>
    /// 直播（TRTC）的设置与实例：H5 的直播命令改这里的设置，直播窗体按这些设置调用 TRTC
    /// </summary>
    public class DataManager
    {
        private static readonly object Locker = new object();
        private static DataManager _instance;

        /// <summary>
        /// Lazy singleton. The lock makes concurrent first calls share one instance.
        /// </summary>
        public static DataManager GetInstance()
        {
            lock (Locker)
            {
                return _instance ?? (_instance = new DataManager());
            }
        }

        /// <summary>
        /// Not cached: every read asks for the shared instance again, so it follows
        /// BroadcastService creating or destroying it.
        /// </summary>
        public ITRTCCloud trtcCloud => ITRTCCloud.getTRTCShareInstance();

        public bool enterRoom { get; set; }
        public bool pureAudioStyle { get; set; }
        public bool pushSmallVideo { get; set; }
        public bool isMixTranscoding { get; set; }
        public TRTCAudioQuality AudioQuality { get; set; } = TRTCAudioQuality.TRTCAudioQualityDefault;
        public TRTCVideoEncParam videoEncParams { get; set; } = new TRTCVideoEncParam();
        public TRTCNetworkQosParam qosParams { get; set; } = new TRTCNetworkQosParam();

        #region 画面
        public TRTCVideoFillMode videoFillMode { get; set; } = TRTCVideoFillMode.TRTCVideoFillMode_Fit;
        public TRTCVideoRotation videoRotation { get; set; } = TRTCVideoRotation.TRTCVideoRotation0;
        public bool isLocalVideoMirror { get; set; } = true;
        public bool isRemoteVideoMirror { get; set; }

        /// <summary>
        /// 本地画面的渲染参数
        /// </summary>
        public TRTCRenderParams GetRenderParams()
        {
            // Built fresh on each call, so a later change to these settings applies only when this
            // is called again.
            return new TRTCRenderParams
            {
                rotation = videoRotation,
                fillMode = videoFillMode,
                mirrorType = isLocalVideoMirror ? TRTCVideoMirrorType.TRTCVideoMirrorType_Enable : TRTCVideoMirrorType.TRTCVideoMirrorType_Disable
            };
        }
        #endregion

        #region 美颜
        public bool isOpenBeauty { get; set; }
        public TRTCBeautyStyle beautyStyle { get; set; } = TRTCBeautyStyle.TRTCBeautyStyleSmooth;
        /// <summary>
        /// Beauty levels all start at 5.
        /// </summary>
        public uint beauty { get; set; } = 5;
        public uint white { get; set; } = 5;
        public uint ruddiness { get; set; } = 5;
        #endregion

        #region 代理
        public bool isUseProxy { get; set; }
        public string socks5ProxyIp { get; set; }
        public ushort socks5ProxyPort { get; set; }
        #endregion
    }
}
