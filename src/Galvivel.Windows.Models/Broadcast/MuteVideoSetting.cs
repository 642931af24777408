/*
 * Carries one flag saying whether video should be muted.
 */
namespace Galvivel.Windows.Models.Broadcast
{
    public class MuteVideoSetting
    {
        public bool  mute { get; set; }
    }
}
