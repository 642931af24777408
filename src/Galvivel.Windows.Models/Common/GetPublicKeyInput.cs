/*
 * Request holding a terminal type as an int. The empty constructor does nothing.
 */
namespace Galvivel.Windows.Models.Common
{
    public class GetPublicKeyInput
    {

        public GetPublicKeyInput()
        {
        }

        public int terminalType { get; set; }
    }
}
