using ManageLiteAV;
using NLog;

namespace Galvivel.Windows.UICommon.UIFrames.Common.Trtc
{
    /// <summary>
    /// 直播窗体中的一个画面
    /// </summary>
    public class VideoControlModel
    {
        public string Id { get; set; }
        public string UserId { get; set; }
        public TRTCVideoStreamType VideoStreamType { get; set; }
        public bool IsLargeWindow { get; set; }
        public TXLiteAVVideoView VideoView { get; set; }
    }

    /// <summary>
    /// 混流中的用户画面
    /// </summary>
    public class UserVideoMeta
    {
        public string userId { get; set; }
        public TRTCVideoStreamType streamType { get; set; }
    }

    /// <summary>
    /// 连麦用户
    /// </summary>
    public class PKUserInfo
    {
        public string userId { get; set; }
        public bool isEnterRoom { get; set; }
    }

    /// <summary>
    /// 房间中的远端用户
    /// </summary>
    public class RemoteUserInfo
    {
        public string userId { get; set; }
        public int position { get; set; }
    }

    /// <summary>
    /// 直播日志
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// Messages go to the NLog logger named "Trtc", so logging rules keyed on that name route
        /// them.
        /// </summary>
        private static readonly ILogger logger = LogManager.GetLogger("Trtc");

        public static void I(string message) => logger.Info(message);

        public static void E(string message) => logger.Error(message);
    }

    /// <summary>
    /// 直播 SDK 的初始化与释放（程序启动、退出时）
    /// </summary>
    public class BroadcastService
    {
        public void InitTXLiteAV()
        {
            // The result is discarded. The call only creates the shared instance up front.
            ITRTCCloud.getTRTCShareInstance();
        }

        public void UninitTXLiteAV()
        {
            // Views still bound keep their own reference to the instance destroyed here.
            ITRTCCloud.destroyTRTCShareInstance();
        }
    }
}
