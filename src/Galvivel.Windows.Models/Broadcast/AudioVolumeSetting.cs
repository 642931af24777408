/*
 * Holds a single volume value; as a uint, it cannot be negative.
 */
namespace Galvivel.Windows.Models.Broadcast
{
    public class AudioVolumeSetting
    {

        public uint volume { get; set; }

    }
}
