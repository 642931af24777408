/*
 * A plain request description holding a target URL, a module code, and header, gateway and
 * parameter dictionaries, with method defaulting to "post" and content type to "application/json".
 */
using System.Collections.Generic;

namespace Galvivel.Windows.NetRequest
{
    public class WebSocketInput
    {
        public string                   url         { get; set; }
        public string                   method      { get; set; } = "post";
        public string                   moduleCode  { get; set; }
        public string                   contentType { get; set; } = "application/json";
        public Dictionary<string, object> headers     { get; set; }
        public Dictionary<string, object> gateway     { get; set; }
        public Dictionary<string, object> parameters  { get; set; }
    }
}
