/*
 * Request carrying a symmetric key as a string. The constructor sets nothing.
 */
namespace Galvivel.Windows.Models.Common
{
    public class SaveSymmetricKeyInput
    {
        public SaveSymmetricKeyInput()
        {
        }

        public string symmetricKey { get; set; }
    }
}
