/*
 * A config type string paired with a value that may be of any type.
 */
namespace Galvivel.Windows.Models.Broadcast
{
    public class LiveUpdateConfigSetting
    {
        public string type { get; set; }

        public object value { get; set; }
    }
}
