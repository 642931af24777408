using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Galvivel.Windows.BaseModel
{
    /// <summary>
    /// 网关响应报文
    /// </summary>
    public class ApiResult<T>
    {
        /// <summary>
        /// 标记
        /// </summary>
        [JsonProperty("opFlag")]
        public bool Flag { get; set; } = true;

        /// <summary>
        /// 错误代码
        /// </summary>
        [JsonProperty("errorCode")]
        public string Code { get; set; }

        /// <summary>
        /// 错误信息
        /// </summary>
        [JsonProperty("errorMsg")]
        public string Message { get; set; }

        /// <summary>
        /// 时间戳
        /// </summary>
        [JsonProperty("timestamp")]
        public object Timestamp { get; set; }

        /// <summary>
        /// 会话流水
        /// </summary>
        [JsonProperty("sid")]
        public string Sid { get; set; }

        /// <summary>
        /// 业务结果
        /// </summary>
        [JsonProperty("serviceResult")]
        public WebApiResult<T> ServiceResult { get; set; } = new WebApiResult<T>();

        /// <summary>
        /// 反序列化前置空：报文里没有 serviceResult 时仍为空，由调用方按错误报文组装
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context) => ServiceResult = null;
    }

    /// <summary>
    /// 业务结果
    /// </summary>
    public class WebApiResult<T>
    {
        /// <summary>
        /// Defaults to true, so a serviceResult whose JSON omits this field still reads as
        /// successful.
        /// </summary>
        public bool Success { get; set; } = true;
        public string ErrorCode { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// These members have no JsonProperty and map by property name. InnerData is left at
        /// default(T) when the payload has no matching field.
        /// </summary>
        public T InnerData { get; set; }
    }
}
