/*
 * Carries one flag that turns screen sharing on or off.
 */
namespace Galvivel.Windows.Models.Broadcast
{
    public class ShareScreenSetting
    {
        public bool isOpen { get; set; }
    }
}
