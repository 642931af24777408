/*
 * Video encoding parameters: resolution text, unsigned bitrate and frame rate, and a resolution
 * mode string.
 */
namespace Galvivel.Windows.Models.Broadcast
{
    public class VideoEncParamSetting
    {

        public string resolution { get; set; }

        public uint bitrate { get; set; }

        public uint fps { get; set; }

        /// <summary>
        /// "screen": 视频分辨率按照屏幕宽高比
        /// </summary>
        public string resMode { get; set; }

    }
}
