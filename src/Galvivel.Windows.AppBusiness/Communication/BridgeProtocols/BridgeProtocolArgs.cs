/*
 * Holds the config and data parts of a bridge message under the JSON keys config and data, plus a
 * timestamp. The constructor fills both parts with new instances and sets timestamp to the current
 * Unix milliseconds, and a timestamp present in the JSON overwrites it.
 */
using Newtonsoft.Json;
using System;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocols
{
    public class BridgeProtocolArgs<TConfig,TData>
        where TConfig: BaseConfig,new()
         where TData : new()
    {
        public BridgeProtocolArgs()
        {
            this.Config = new TConfig();
            this.Data = new TData();
            timestamp = DateTimeOffset.Now.ToUnixTimeMilliseconds();
        }

        [JsonProperty("config")]
        public TConfig Config { get; set; }

        [JsonProperty("data")]
        public TData Data { get; set; }

        public long timestamp { get; set; }
    }
}
