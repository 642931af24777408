/*
 * Describes an HTTP-style request as strings: routing fields, token, user agent, url, method,
 * content type, query param and body. method defaults to "post" and contentType defaults to
 * "application/json" unless overridden.
 */
namespace Galvivel.Windows.Models.Communication
{
    public class WebSocketFormPackage
    {
        public string forward { get; set; }

        public string scheme { get; set; }

        public string token { get; set; }
        public string userAgent { get; set; }

        public string protocolVersion { get; set; }

        public string moduleCode { get; set; }

        public string sid { get; set; }

        public string url { get; set; }

        public string method { get; set; } = "post";
        public string contentType { get; set; } = "application/json";
        public string param { get; set; }

        public string body { get; set; }

        public string version { get; set; }
    }
}
