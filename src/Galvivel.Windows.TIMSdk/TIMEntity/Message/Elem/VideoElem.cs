/*
 * Extends Elem with a video message's data as mapped from JSON, in two parallel groups: video
 * fields for the video itself and image fields for an accompanying image. Each group has a type
 * string, size, path, id, download flag and URL. The video group adds a duration and a business
 * id, and the image group adds a width and height.
 */
using Newtonsoft.Json;

namespace Galvivel.Windows.TIMSdk.TIMEntity.Message.Elem
{
    public class VideoElem : Elem
    {
        [JsonProperty("video_elem_video_type")]
        public string Video_Elem_Video_Type { get; set; }

        [JsonProperty("video_elem_video_size")]
        public int Video_Elem_Video_Size { get; set; }

        [JsonProperty("video_elem_video_duration")]
        public int Video_Elem_Video_Duration { get; set; }

        [JsonProperty("video_elem_video_path")]
        public string Video_Elem_Video_Path { get; set; }

        [JsonProperty("video_elem_video_id")]
        public string Video_Elem_Video_Id { get; set; }

        [JsonProperty("video_elem_business_id")]
        public int Video_Elem_Business_Id { get; set; }

        [JsonProperty("video_elem_video_download_flag")]
        public int Video_Elem_Video_Download_Flag { get; set; }

        [JsonProperty("video_elem_video_url")]
        public string Video_Elem_Video_Url { get; set; }

        /// <summary>
        /// Fields from here on describe the image, not the video. Their keys all begin with
        /// video_elem_image_, except the task id at the end.
        /// </summary>
        [JsonProperty("video_elem_image_type")]
        public string Video_Elem_Image_Type { get; set; }

        [JsonProperty("video_elem_image_size")]
        public int Video_Elem_Image_Size { get; set; }

        [JsonProperty("video_elem_image_width")]
        public int Video_Elem_Image_Width { get; set; }

        [JsonProperty("video_elem_image_height")]
        public int Video_Elem_Image_Height { get; set; }

        [JsonProperty("video_elem_image_path")]
        public string Video_Elem_Image_Path { get; set; }

        [JsonProperty("video_elem_image_id")]
        public string Video_Elem_Image_Id { get; set; }

        [JsonProperty("video_elem_image_download_flag")]
        public int Video_Elem_Image_Download_Flag { get; set; }

        [JsonProperty("video_elem_image_url")]
        public string Video_Elem_Image_Url { get; set; }

        /// <summary>
        /// A string task id, as in SoundElem and unlike ImageElem's int.
        /// </summary>
        [JsonProperty("video_elem_task_id")]
        public string Video_Elem_Task_Id { get; set; }


    }
}
