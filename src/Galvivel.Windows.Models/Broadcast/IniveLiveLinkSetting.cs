/*
 * Defines two shapes of a live link invitation. The setting names the invitee and the reason; the
 * view model adds the sender and the room, and its command is preset to "inviteLiveLink".
 */
namespace Galvivel.Windows.Models.Broadcast
{
    public class IniveLiveLinkSetting
    {
        public string reason { get; set; }
        public string toUserId { get; set; }
        public string toUserName { get; set; }
    }

    public class IniveLiveLinkViewModel
    {
        public string reason { get; set; }

        public string  fromUserId { get; set; }
        public string toUserName { get; set; }
        public string toUserId { get; set; }
        public string roomId { get; set; }

        public string command { get; set; } = "inviteLiveLink";
    }
}
