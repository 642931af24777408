/*
 * Declares the request-source enum and a generic envelope whose serviceResult carries a payload of
 * type T beside plain string fields.
 */
using Newtonsoft.Json;


namespace Galvivel.Windows.NetRequest
{
    /// <summary>
    /// Values start at 1, so the default value 0 matches no named member.
    /// </summary>
    public enum WebSocketRequestFromType
    {
        App = 1,
        Proxy = 2,
        Web = 3,
    }
    public class WebSocketDownFormModel<T>
    {
        public string forward { get; set; }

        public string targetType { get; set; }

        public string targetId { get; set; }

        public string createTime { get; set; }

        public string sid { get; set; }

        public string projectName { get; set; }

        public T serviceResult { get; set; }
    }
}
