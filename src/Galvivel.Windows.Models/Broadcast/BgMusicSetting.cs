namespace Galvivel.Windows.Models.Broadcast
{
    /// <summary>
    /// loopCount is signed because -1 means loop forever. volume is an int here, unlike the uint in
    /// AudioVolumeSetting.
    /// </summary>
    public class BgMusicSetting
    {
        /// <summary>
        /// 音乐路径
        /// </summary>
        public string url { get; set; }

        /// <summary>
        /// 音调
        /// </summary>
        public float pitch { get; set; }
        /// <summary>
        /// 背景音乐音量
        /// </summary>
        public int volume { get; set; }
        /// <summary>
        /// 播放的循环次数 -1,表示循环播放
        /// </summary>
        public int loopCount { get; set; }

        /// <summary>
        /// 播放速率
        /// </summary>
        public float speedRate { get; set; }
    }
}
