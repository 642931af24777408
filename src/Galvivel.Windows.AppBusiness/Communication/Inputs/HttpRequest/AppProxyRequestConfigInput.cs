/*
 * Config part of a proxied HTTP request. It subclasses BaseConfig so it can serve as TConfig in
 * the two-parameter bridge args. The constructor starts headers as an empty map, while gateway
 * stays null until it is set.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using System.Collections.Generic;

namespace Galvivel.Windows.AppBusiness.Communication.Inputs.HttpRequest
{
    /// <summary>
    /// app代理的http请求配置
    /// </summary>
    public class AppProxyRequestConfigInput: BaseConfig
    {
        public AppProxyRequestConfigInput()
        {
            this.headers = new Dictionary<string, object>();
        }
        /// <summary>
        /// http请求头追加的信息，目前传client_type,manage_product_code,software_name,software_version,network_state,user_name
        /// </summary>
        public Dictionary<string, object> headers { get; set; }
        /// <summary>
        /// 网关信息，可选，有值时会转成http请求
        /// </summary>
        public Dictionary<string, object> gateway { get; set; }

    }
}
