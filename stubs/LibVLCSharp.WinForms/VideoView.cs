// STAND-IN for LibVLCSharp.WinForms.VideoView (the WinForms surface libVLC renders video into; the package is not
// served). A plain control that holds the media player it is given; the player itself is the served LibVLCSharp and
// reports its own state and position. No video is drawn into the control.
// Callers: 012 FrmVlcPlayer and LWebBrowserVlcPlayer (new VideoView(), MediaPlayer get/set, BeginInit/EndInit,
// Control members).
using System.ComponentModel;
using System.Windows.Forms;
using LibVLCSharp.Shared;

namespace LibVLCSharp.WinForms
{
    public class VideoView : Control, ISupportInitialize
    {
        /// <summary>The media player shown in this view.</summary>
        public MediaPlayer MediaPlayer { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
