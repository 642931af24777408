/*
 * Maps the JSON key path onto the Path property.
 */
using Newtonsoft.Json;

namespace Galvivel.Windows.Models.Models.Communication
{
    public class ChooseFileResult
    {
        [JsonProperty("path")]
        public string Path { get; set; }
    }
}
