/*
 * Defines a live link start request that holds only a reason, and an IM view model that adds
 * sender, recipient and room, with command preset to "startLiveLink".
 */
namespace Galvivel.Windows.Models.Broadcast
{
    public class StartLiveLinkSetting
    {
        public string reason { get; set; }
    }

    public class StartLiveLinkIMViewModel
    {
        public string reason { get; set; }

        public string  fromUserId { get; set; }
        public string fromUserName { get; set; }
        public string toUserId { get; set; }
        public string roomId { get; set; }

        public string command { get; set; } = "startLiveLink";
    }
}
