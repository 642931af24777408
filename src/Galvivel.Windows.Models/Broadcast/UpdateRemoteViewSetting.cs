/*
 * Carries a remote view type as a bare integer.
 */
namespace Galvivel.Windows.Models.Broadcast
{
    public class UpdateRemoteViewSetting
    {
        public int  type { get; set; }
    }
}
