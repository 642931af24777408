/*
 * Extends Elem with an image message's data as mapped from JSON. It holds a local original path, a
 * TIMImageLevel, a format number and a task id. For each of three renditions (original, thumbnail,
 * large) it holds an id, height, width, size and URL.
 */
using Galvivel.Windows.TIMSdk.TIMEnum;
using Newtonsoft.Json;

namespace Galvivel.Windows.TIMSdk.TIMEntity.Message.Elem
{
    public class ImageElem : Elem
    {
        [JsonProperty("image_elem_orig_path")]
        public string Image_Elem_Orig_Path { get; set; }

        [JsonProperty("image_elem_level")]
        public TIMImageLevel Image_Elem_Level { get; set; }

        [JsonProperty("image_elem_format")]
        public int Image_Elem_Format { get; set; }

        [JsonProperty("image_elem_orig_id")]
        public string Image_Elem_Orig_Id { get; set; }

        /// <summary>
        /// The original picture's height and width are strings, while the thumbnail and large
        /// dimensions are ints. Comparing sizes across renditions therefore needs these two parsed
        /// first.
        /// </summary>
        [JsonProperty("image_elem_orig_pic_height")]
        public string ImageElemOrigPicHeight { get; set; }

        [JsonProperty("image_elem_orig_pic_width")]
        public string Image_Elem_Orig_Pic_Width { get; set; }

        /// <summary>
        /// Sizes are 32-bit ints, so a JSON value above int.MaxValue makes Newtonsoft throw while
        /// reading.
        /// </summary>
        [JsonProperty("image_elem_orig_pic_size")]
        public int Image_Elem_Orig_Pic_Size { get; set; }

        [JsonProperty("image_elem_thumb_id")]
        public string Image_Elem_Thumb_Id { get; set; }

        [JsonProperty("image_elem_thumb_pic_height")]
        public int Image_Elem_Thumb_Pic_Height { get; set; }

        [JsonProperty("image_elem_thumb_pic_width")]
        public int Image_Elem_Thumb_Pic_Width { get; set; }

        [JsonProperty("image_elem_thumb_pic_size")]
        public int Image_Elem_Thumb_Pic_Size { get; set; }

        [JsonProperty("image_elem_large_id")]
        public string Image_Elem_Large_Id { get; set; }

        [JsonProperty("image_elem_large_pic_height")]
        public int Image_Elem_Large_Pic_Height { get; set; }

        [JsonProperty("image_elem_large_pic_width")]
        public int Image_Elem_Large_Pic_Width { get; set; }

        [JsonProperty("image_elem_large_pic_size")]
        public int Image_Elem_Large_Pic_Size { get; set; }

        [JsonProperty("image_elem_orig_url")]
        public string Image_Elem_Orig_Url { get; set; }

        [JsonProperty("image_elem_thumb_url")]
        public string Image_Elem_Thumb_Url { get; set; }

        [JsonProperty("image_elem_large_url")]
        public string Image_Elem_Large_Url { get; set; }

        /// <summary>
        /// An int here, whereas SoundElem and VideoElem hold their task ids as strings.
        /// </summary>
        [JsonProperty("image_elem_task_id")]
        public int Image_Elem_Task_Id { get; set; }
    }    
}
