/*
 * Kick-out command naming the user, room and reason; command defaults to "kickoutUser".
 */
using Galvivel.Windows.Contract.Enums;

namespace Galvivel.Windows.Models.Broadcast.LiveLink
{
    public class KickoutUserSettings
    {
        public string reason { get; set; }

        public string  userId { get; set; }
        public string roomId { get; set; }

        public string command { get; set; } = "kickoutUser";
    }
}
