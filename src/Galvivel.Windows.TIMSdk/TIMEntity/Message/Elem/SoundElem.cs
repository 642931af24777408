/*
 * Extends Elem with a voice message's data as mapped from JSON: local file path, file size, file
 * time, file id, business id, download flag, URL and task id.
 */
using Newtonsoft.Json;

namespace Galvivel.Windows.TIMSdk.TIMEntity.Message.Elem
{
    public class SoundElem : Elem
    {
        [JsonProperty("sound_elem_file_path")]
        public string Sound_Elem_File_Path { get; set; }

        [JsonProperty("sound_elem_file_size")]
        public int Sound_Elem_File_Size { get; set; }

        [JsonProperty("sound_elem_file_time")]
        public int Sound_Elem_File_Time { get; set; }
        
        [JsonProperty("sound_elem_file_id")]
        public string Sound_Elem_File_Id { get; set; }

        [JsonProperty("sound_elem_business_id")]
        public int Sound_Elem_Business_Id { get; set; }

        [JsonProperty("sound_elem_download_flag")]
        public int Sound_Elem_Download_Flag { get; set; }

        [JsonProperty("sound_elem_url")]
        public string Sound_Elem_Url { get; set; }

        /// <summary>
        /// The task id is a string here, unlike ImageElem's int task id, so code handling both
        /// cannot share one numeric type for it.
        /// </summary>
        [JsonProperty("sound_elem_task_id")]
        public string Sound_Elem_Task_Id { get; set; }
    }
}
