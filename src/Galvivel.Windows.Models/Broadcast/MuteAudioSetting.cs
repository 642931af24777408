/*
 * Carries one flag saying whether audio should be muted.
 */
using Galvivel.Windows.Contract.Enums;

namespace Galvivel.Windows.Models.Broadcast
{
    public class MuteAudioSetting
    {
        public bool  mute { get; set; }
    }
}
