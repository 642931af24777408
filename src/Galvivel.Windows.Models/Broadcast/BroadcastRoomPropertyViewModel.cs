/*
 * Room entry state: whether entry is allowed, whether the room is encrypted, and whether the user
 * is blacklisted.
 */
namespace Galvivel.Windows.Models.Broadcast
{
    public class BroadcastRoomPropertyViewModel
    {
        public bool AllowEnter { get; set; }

        public bool IsEncriptyRoom { get; set; }

        public bool InBlacklist { get; set; }
    }
}
