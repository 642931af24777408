/*
 * Carries a request to download a message element's resource, built either field by field or
 * through the five-argument constructor.
 */
using Galvivel.Windows.TIMSdk.TIMEnum;
using Newtonsoft.Json;
using Galvivel.Windows.TIMSdk.Util;
using Newtonsoft.Json.Linq;
using Galvivel.Windows.TIMSdk.TIMEntity.Message.Elem;
namespace  Galvivel.Windows.TIMSdk.TIMEntity
{
    /// <summary>
    /// Its id, business ID and URL line up with FileElem's file ID, business ID and URL properties,
    /// which have the same types.
    /// </summary>
    public class DownloadElemParam
    {
        /// <summary>
        /// 消息元素存储路径
        /// </summary>
        [JsonProperty(PropertyName = "msg_download_elem_param_flag")]
        public int Msg_Download_Elem_Param_Flag { get; set; }

        /// <summary>
        /// 下载资源类型
        /// </summary>
        [JsonProperty(PropertyName = "msg_download_elem_param_type")]
        public TIMDownloadType Msg_Download_Elem_Param_Type { get; set; }

        /// <summary>
        /// 文件资源ID
        /// </summary>
        [JsonProperty(PropertyName = "msg_download_elem_param_id")]
        public string Msg_download_Elem_Param_Id { get; set; }

        /// <summary>
        /// message.Elem.File.FileElem.BusinessId 上传文件时,后台应该返回的文件类型
        /// </summary>
        [JsonProperty(PropertyName = "msg_download_elem_param_business_id")]
        public int Msg_Download_Elem_Param_Business_Id { get; set; }

        /// <summary>
        /// 文件URL地址
        /// </summary>
        [JsonProperty(PropertyName = "msg_download_elem_param_url")]
        public string Msg_Download_Elem_Param_Url { get; set; }

        /// <summary>
        /// Lets deserializers and object initializers create an instance with every field at its
        /// default.
        /// </summary>
        public DownloadElemParam()
        {
            
        }

        /// <summary>
        /// Arguments map in order to flag, type, id, business ID and URL; paramFlag and businessId
        /// are both int, so swapping them compiles without complaint.
        /// </summary>
        public DownloadElemParam(int paramFlag,TIMDownloadType paramType,string id,int businessId,string paramUrl)
        {
            this.Msg_Download_Elem_Param_Flag = paramFlag;
            this.Msg_Download_Elem_Param_Type = paramType;
            this.Msg_download_Elem_Param_Id = id;
            this.Msg_Download_Elem_Param_Business_Id = businessId;
            this.Msg_Download_Elem_Param_Url = paramUrl;
        }
    }
}
