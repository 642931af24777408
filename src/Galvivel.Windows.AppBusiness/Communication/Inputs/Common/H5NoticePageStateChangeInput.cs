/*
 * Page state notice with a page URL, an event name and args of any shape, read from the JSON keys
 * pageUrl, event and args.
 */
using Newtonsoft.Json;

namespace Galvivel.Windows.AppBusiness.Communication.Inputs.Common
{
   public class H5NoticePageStateChangeInput
    {
        [JsonProperty("pageUrl")]
        public string PageUrl { get; set; }

        [JsonProperty("event")]
        public string Event { get; set; }

        [JsonProperty("args")]
        public object Args { get; set; }
    }
}
