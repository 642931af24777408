/*
 * Extends Elem with one text string, the content of a text message, bound to its JSON key.
 */
using Newtonsoft.Json;

namespace Galvivel.Windows.TIMSdk.TIMEntity.Message.Elem
{
    public  class TextElem : Elem
    {
        [JsonProperty("text_elem_content")]
        public string Text_Elem_Content { get; set; }
    }
}
