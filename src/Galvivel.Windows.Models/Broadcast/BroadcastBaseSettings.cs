/*
 * Four on/off switches for a broadcast: local audio, local video, screen sharing and CDN
 * publishing.
 */
namespace Galvivel.Windows.Models.Broadcast
{
    public class BroadcastBaseSettings
    {
        public bool openLocalAudio { get; set; }

        public bool openLocalVideo { get; set; }

        public bool shareScreen { get; set; }
        public bool openCDNPublishing { get; set; }
    }
}
