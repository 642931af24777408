/*
 * Wraps the config and data of incoming and returned bridge messages under the JSON keys config
 * and data. The input forms build a default Config and Data, and only the one-parameter input form
 * also stamps a millisecond timestamp. The result forms wrap the data in ApiResult<TData>. Only
 * the two-parameter result form also creates a WebApiResult for ServiceResult.
 */
using Galvivel.Windows.BaseModel;
using Newtonsoft.Json;
using System;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocols
{
    public class BridgeProtocolInputArgs<TData>
        where TData : new()
    {
        public BridgeProtocolInputArgs()
        {
            // Typed as plain BaseConfig, so config keys in the JSON that BaseConfig does not
            // declare are not kept.
            this.Config =new BaseConfig();
            this.Data = new TData();
            timestamp = DateTimeOffset.Now.ToUnixTimeMilliseconds();
        }

        [JsonProperty("config")]
        public BaseConfig Config { get; set; }

        [JsonProperty("data")]
        public TData Data { get; set; }

        public long timestamp { get; set; }
    }

    public class BridgeProtocolInputArgs<TConfig,TData>
        where TConfig : BaseConfig, new()
        where TData : new()
    {
        /// <summary>
        /// Sets no timestamp, unlike the one-parameter form.
        /// </summary>
        public BridgeProtocolInputArgs()
        {
            this.Config = new TConfig();
            this.Data = new TData();
        }

        [JsonProperty("config")]
        public TConfig Config { get; set; }

        [JsonProperty("data")]
        public TData Data { get; set; }
    }


    /// <summary>
    /// 桥协议返回参数
    /// </summary>
    public class BridgeProtocolResultArgs<TData>
        where TData : new()
    {
        public BridgeProtocolResultArgs()
        {
            this.Config = new BaseConfig();
            this.Data = new ApiResult<TData>();
        }

        [JsonProperty("config")]
        public BaseConfig Config { get; set; }

        [JsonProperty("data")]
        public ApiResult<TData> Data { get; set; }
    }

    public class BridgeProtocolResultArgs<TConfig, TData>
        where TConfig : BaseConfig, new()
        where TData : new()
    {
        public BridgeProtocolResultArgs()
        {
            this.Config = new TConfig();
            // ServiceResult is created up front, so a caller can write
            // Data.ServiceResult.InnerData without building it first.
            this.Data = new ApiResult<TData>() { ServiceResult = new WebApiResult<TData>() };
        }

        [JsonProperty("config")]
        public TConfig Config { get; set; }

        [JsonProperty("data")]
        public ApiResult<TData> Data { get; set; }
    }
}
