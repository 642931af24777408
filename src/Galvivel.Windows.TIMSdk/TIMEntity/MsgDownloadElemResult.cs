/*
 * Plain holders for element-download progress and completion notices.
 */
using Galvivel.Windows.TIMSdk.TIMEnum;
using Newtonsoft.Json;

namespace Galvivel.Windows.TIMSdk.TIMEntity
{
    /// <summary>
    /// Progress is two ints: current 512 against total 2048 is a quarter done, and current * 100 /
    /// total gives 25.
    /// </summary>
    public class MsgDownloadElemResult
    {
        /// <summary>
        /// 当前进度
        /// </summary>
        [JsonProperty(PropertyName = "msg_download_elem_result_current_size")]
        public int Msg_Download_Elem_Result_Current_Size { get; set; }
        /// <summary>
        /// 总大小
        /// </summary>
        [JsonProperty(PropertyName = "msg_download_elem_result_total_size")]
        public int Msg_Download_Elem_Result_Total_Size { get; set; }
    }

    /// <summary>
    /// 下载完成通知
    /// </summary>
    public class MsgDownloadElemComplate
    {
        public long messgaeUniqueId { get; set; }

        public TIMDownloadType tIMDownloadType { get; set; }


        /// <summary>
        /// There are no JsonProperty attributes, so any JSON keys are the C# names, spelling
        /// included, and this constructor is the only way to create an instance.
        /// </summary>
        public MsgDownloadElemComplate(long messgaeUniqueId, TIMDownloadType tIMDownloadType)
        {
            this.messgaeUniqueId = messgaeUniqueId;
            this.tIMDownloadType = tIMDownloadType;
        }
    }
}
