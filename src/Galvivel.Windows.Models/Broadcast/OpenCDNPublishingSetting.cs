/*
 * Carries one flag that turns CDN publishing on or off.
 */
namespace Galvivel.Windows.Models.Broadcast
{
    public class OpenCDNPublishingSetting
    {
        public bool isOpen { get; set; }
    }
}
