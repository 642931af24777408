/*
 * Result wrapper with config and data keys. It has no constructor, unlike
 * BridgeProtocolResultArgs, so both properties start null and T needs no constructor.
 */
using Galvivel.Windows.BaseModel;
using Newtonsoft.Json;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocols
{
    /// <summary>
    /// 最后参数列表返回参数
    /// </summary>
    public class BridgeProtocolListResultArgs<T>
    {
        /// <summary>
        /// 最后参数列表返回参数
        /// </summary>
        [JsonProperty("config")]
        public BaseConfig Config { get; set; }
        [JsonProperty("data")]
        public ApiResult<T> Data { get; set; }
    }
}
