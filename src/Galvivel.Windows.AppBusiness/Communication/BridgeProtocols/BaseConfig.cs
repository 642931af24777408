/*
 * Declares the empty base types for the config and data halves of bridge arguments, plus
 * InputBaseData. InputBaseData stamps the current Unix time in milliseconds when it is built. The
 * DefaultValue attributes are metadata only and do not set the two ID properties.
 */
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.BaseModel.Interface;
using Newtonsoft.Json;
using System;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocols
{
    public class BaseConfig
    {
    }

    /// <summary>
    /// 第一个参数
    /// </summary>
    public  class BaseData
    {

    }
    public class InputBaseData
    {
        public InputBaseData()
        {
            timestamp = DateTimeOffset.Now.ToUnixTimeMilliseconds();
        }
        /// <summary>
        /// 平台ID
        /// </summary>
        [System.ComponentModel.DefaultValue("2")]
        public string manageProductId { get; set; }
        /// <summary>
        /// 平台ID
        /// </summary>
        [System.ComponentModel.DefaultValue("2")]
        public string productId { get; set; }

        public long timestamp { get; set; }
    }
}
