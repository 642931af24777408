namespace Galvivel.Windows.Models.Broadcast
{
    /// <summary>
    /// Holds one object per setting group. None is created here, so any group missing from the
    /// input stays null.
    /// </summary>
    public class BroadcastSettings
    {
        /// <summary>
        /// 美颜设置
        /// </summary>
        public SetBeautyStyleSetting liveSetBeautyStyle { get; set; }

        /// <summary>
        /// 视频编码参数
        /// </summary>
        public VideoEncParamSetting cmdVideoEncParam { get; set; }

        /// <summary>
        /// 音量大小
        /// </summary>
        public AudioVolumeSetting cmdCurrentAudioVolume { get; set; }

        /// <summary>
        /// 清晰/流畅偏好设置
        /// </summary>
        public VideoQosPreferenceSetting cmdVideoQosPreference { get; set; }
        /// <summary>
        /// 基础设置
        /// </summary>
        public BroadcastBaseSettings cmdBaseSettings { get; set; }

    }
}
