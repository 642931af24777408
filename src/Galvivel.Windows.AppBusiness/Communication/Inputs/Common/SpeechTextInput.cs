/*
 * Holds the text to speak, which is set through its only constructor.
 */
namespace Galvivel.Windows.AppBusiness.Communication.Inputs.Common
{
    public class SpeechTextInput
    {
        public SpeechTextInput(string text)
        {
            this.text = text;
        }

        public string text { get; set; }
    }
}
