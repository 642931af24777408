/*
 * Carries a fill mode as a bare integer with no enum.
 */
namespace Galvivel.Windows.Models.Broadcast
{
    public class FillModeViewModel
    {
        public int  fillMode { get; set; }

    }
}
