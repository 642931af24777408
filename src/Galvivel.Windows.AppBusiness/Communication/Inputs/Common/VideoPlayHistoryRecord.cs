/*
 * Play history that pairs the current video id with a list of ShortVideoPalyRecordViewModel
 * records.
 */
using Galvivel.Windows.Models.Broadcast;
using System.Collections.Generic;

namespace Galvivel.Windows.AppBusiness.Communication.Inputs.Common
{
    public class VideoPlayHistoryRecord
    {
        /// <summary>
        /// 当前播放的视频ID
        /// </summary>
        public string currentVideoId { get; set; }

        /// <summary>
        /// 播放历史数据
        /// </summary>
        public List<ShortVideoPalyRecordViewModel> recordList { get; set; }
    }
}
