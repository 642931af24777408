/*
 * Stamps each new instance with a request id, "pc" plus a 32-hex-digit GUID, and the creation time
 * in Unix milliseconds.
 */
using System;

namespace Galvivel.Windows.Models.HttpInput
{
    public class HttpBaseModel
    {
        public HttpBaseModel()
        {
            sid = $"pc{Guid.NewGuid():n}";
            timestamp = DateTimeOffset.Now.ToUnixTimeMilliseconds();
        }
        public string sid { get; set; }
        public long timestamp { get; set; }
    }
}
