/*
 * Defines two views of short videos exchanged as JSON: a catalogue entry and a play record. Both
 * rely on Newtonsoft JsonProperty attributes to fix the camelCase JSON keys. Property names can
 * therefore change without affecting the wire format, but the attribute strings cannot.
 */
using Newtonsoft.Json;
using System;

namespace Galvivel.Windows.Models.Broadcast
{
    public class ShortVideoViewModel
    {
        /// <summary>
        /// The attribute repeats the property name, so the JSON key stays "videoId" even if the
        /// property is renamed.
        /// </summary>
        [JsonProperty("videoId")]
        public string videoId { get; set; }

        /// <summary>
        /// url has no attribute, so Newtonsoft uses the property name itself as the key.
        /// </summary>
        public string url { get; set; }
        [JsonProperty("videoName")]
        public string videoName { get; set; }

        [JsonProperty("videoDescription")]
        public string videoDescription { get; set; }

        [JsonProperty("showOrder")]
        public int showOrder { get; set; }

        [JsonProperty("appletsId")]
        public string appletsId { get; set; }

        [JsonProperty("urlPath")]
        public string urlPath { get; set; }

        [JsonProperty("qrCodePath")]
        public string qrCodePath { get; set; }

        [JsonProperty("playTime")]
        public DateTime playTime { get; set; }



    }


    /// <summary>
    /// Carries the catalogue fields plus cover and status under snake_case property names, and its
    /// attributes map them back to the same camelCase keys as ShortVideoViewModel.
    /// </summary>
    public class ShortVideoPalyRecordViewModel
    {
        [JsonProperty("videoId")]
        public string video_id { get; set; }


        [JsonProperty("cover")]
        public string cover { get; set; }

        [JsonProperty("videoName")]
        public string video_name { get; set; }
        [JsonProperty("url")]
        public string url { get; set; }

        /// <summary>
        /// play_time is a non-nullable DateTime, so when JSON omits it the value stays
        /// DateTime.MinValue.
        /// </summary>
        [JsonProperty("playTime")]
        public DateTime play_time { get; set; }

        [JsonProperty("videoDescription")]
        public string video_description { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        [JsonProperty("showOrder")]
        public int show_order { get; set; }

        /// <summary>
        /// 状态,0未推送,1已推送,2已播放
        /// </summary>
        [JsonProperty("status")]
        public int status { get; set; }

        /// <summary>
        /// 视频与小程序关联id
        /// </summary>
        [JsonProperty("appletsId")]
        public string applets_id { get; set; }

        /// <summary>
        /// 视频播放路径
        /// </summary>
        [JsonProperty("urlPath")]
        public string url_path { get; set; }

        /// <summary>
        /// 扫码路径
        /// </summary>
        [JsonProperty("qrCodePath")]
        public string qr_code_path { get; set; }



    }


}
