/*
 * Reply to a live link request: an integer result, the room, the target user and the reason;
 * command is preset to "responseLiveLink".
 */
namespace Galvivel.Windows.Models.Broadcast
{
    public class ResponseLiveLinkViewModel
    {
        public int  result { get; set; }

        public string  roomId { get; set; }

        public string  toUserId { get; set; }

        public string  reason { get; set; }

        public string command { get; set; } = "responseLiveLink";
    }
}
