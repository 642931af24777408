/*
 * Carries the clarity-versus-fluency preference as a bare integer.
 */
namespace Galvivel.Windows.Models.Broadcast
{
    public class VideoQosPreferenceSetting
    {

        public int  preference { get; set; }

    }
}
