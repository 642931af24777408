using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using System.Collections.Generic;

namespace Galvivel.Windows.AppBusiness.Communication.Inputs.HttpRequest
{
    /// <summary>
    /// 应用代理http请求数据
    /// </summary>
    public class AppProxyRequestDataInput: BaseData
    {
        /// <summary>
        /// version here is the HTTP version, not the bridge protocol version on the envelope.
        /// parameters values are object, so nested values arrive as Newtonsoft tokens.
        /// </summary>
        public string dataType { get; set; }
        /// <summary>
        /// 请求路径
        /// </summary>
        public string url { get; set; }
        /// <summary>
        /// 请求方法 POST等
        /// </summary>
        public string method { get; set; }
        /// <summary>
        /// http版本
        /// </summary>
        public string version { get; set; }
        /// <summary>
        /// 参数组成的JSON
        /// </summary>
        public Dictionary<string, object> parameters { get; set; }
        public string scheme { get; set; }
    }
}
