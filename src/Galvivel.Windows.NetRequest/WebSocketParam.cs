/*
 * A plain settable record of request fields: scheme, token, user agent, protocol version, module
 * code, sid, version, relative URL, parameter string and body. Method defaults to "post" and
 * contentType to "application/json"; no logic is attached.
 */
namespace Galvivel.Windows.NetRequest
{
    public class WebSocketParam
    {
        /// <summary>
        /// 转发方式 直接/网关
        /// </summary>
        public string forward { get; set; }
        public string method { get; set; } = "post";
        public string scheme { get; set; }
        public string token { get; set; }
        public string userAgent { get; set; }
        public string protocolVersion { get; set; }
        public string contentType { get; set; } = "application/json";
        public string moduleCode { get; set; }
        public string sid { get; set; }
        /// <summary>
        /// 具体接口相对路径
        /// </summary>
        public string url { get; set; }
        /// <summary>
        /// 请求参数
        /// </summary>
        public string param { get; set; }
        public string body { get; set; }
        public string version { get; set; }
    }
}
