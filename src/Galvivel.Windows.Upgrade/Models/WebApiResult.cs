using Newtonsoft.Json;

namespace Galvivel.Windows.Upgrade.Models
{
    /// <summary>
    /// 网关响应报文 {"opFlag":..,"errorCode":..,"errorMsg":..,"sid":..,"serviceResult":{"success":..,"errorCode":..,"message":..,"innerData":..}}，
    /// 升级程序只读 Flag（网关与业务均成功）与 Data（业务数据）
    /// </summary>
    public class WebApiResult<T>
    {
        /// <summary>
        /// 网关标记 opFlag 与业务标记 serviceResult.success 均为真
        /// </summary>
        [JsonIgnore]
        public bool Flag => OpFlag && ServiceResult != null && ServiceResult.Success;

        /// <summary>
        /// 业务数据 serviceResult.innerData
        /// </summary>
        [JsonIgnore]
        public T Data => ServiceResult != null ? ServiceResult.InnerData : default(T);

        /// <summary>
        /// 网关标记
        /// </summary>
        [JsonProperty("opFlag")]
        public bool OpFlag { get; set; }

        /// <summary>
        /// 网关错误代码
        /// </summary>
        [JsonProperty("errorCode")]
        public string ErrorCode { get; set; }

        /// <summary>
        /// 网关错误信息
        /// </summary>
        [JsonProperty("errorMsg")]
        public string ErrorMsg { get; set; }

        /// <summary>
        /// 业务结果
        /// </summary>
        [JsonProperty("serviceResult")]
        public ServiceResult<T> ServiceResult { get; set; }
    }

    /// <summary>
    /// 业务结果
    /// </summary>
    public class ServiceResult<T>
    {
        /// <summary>
        /// Together with the gateway opFlag, this decides Flag. When serviceResult is absent, Flag
        /// is false.
        /// </summary>
        [JsonProperty("success")]
        public bool Success { get; set; }

        /// <summary>
        /// Deserialized but read by neither Flag nor Data.
        /// </summary>
        [JsonProperty("errorCode")]
        public string ErrorCode { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        /// <summary>
        /// Becomes Data. When innerData is absent it stays default(T), so with a class T, Data can
        /// be null even when Flag is true.
        /// </summary>
        [JsonProperty("innerData")]
        public T InnerData { get; set; }
    }
}
