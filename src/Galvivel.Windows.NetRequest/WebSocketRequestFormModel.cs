/*
 * Holds one pending WebSocket request: its id, input, the callback for its result, and the moment
 * the request was created.
 */
using System;

namespace Galvivel.Windows.NetRequest
{
    public class WebSocketRequestFormModel
    {
        public WebSocketRequestFormModel(string id, WebSocketInput args, Action<string, object> callBack)
        {
            Id = id;
            CallBack = callBack;
            // Two timestamps for the same moment: a local DateTime, and Unix milliseconds as a
            // long that can be subtracted to get elapsed time.
            RequestTime = DateTime.Now;
            StartTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();
            Args = args;
        }
        public Action<string, object> CallBack { get; set; }
        public string Id { get; set; }
        public WebSocketInput Args { get; set; }
        public DateTime RequestTime { get; set; }
        public long StartTime { get; set; }
    }
}
