/*
 * Shows a short message in a borderless, topmost 300x60 form at the bottom centre of the owner's
 * screen. A 20 ms timer fades it in, and after the given duration a second timer fades it out,
 * then closes and disposes it. Calls from other threads are redirected to the owner's UI thread
 * first.
 */
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Galvivel.Windows.UICommon.UIFrames.Common
{
    public class Toast
    {
        public static void Show(Form owner, string message, int duration = 2000)
        {
            // 在主线程 UI 初始化
            if (owner.InvokeRequired)
            {
                // Re-enters this method on the owner's thread, so everything below runs on the UI
                // thread.
                owner.Invoke(new System.Action(() => Show(owner, message, duration)));
                return;
            }
            var toast = new Form
            {
                FormBorderStyle = FormBorderStyle.None,
                StartPosition = FormStartPosition.Manual,
                ShowInTaskbar = false,
                BackColor = Color.FromArgb(70, 70, 70),
                ForeColor = Color.White,
                Size = new Size(300, 60),
                Opacity = 0,
                TopMost = true,
                ControlBox = false
            };

            var label = new Label
            {
                Text = message,
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter,
                Font = new Font("Microsoft YaHei", 10, FontStyle.Regular),
                Padding = new Padding(10)
            };


            toast.Controls.Add(label);

            // 在 owner 所在屏幕的底部居中显示
            var screen = Screen.FromControl(owner);
            // On a 1920x1080 screen at origin 0,0 the toast sits at (810, 960): horizontally
            // centred, 60 px above the bottom edge.
            toast.Location = new Point(
                screen.Bounds.Left + (screen.Bounds.Width - toast.Width ) / 2,
                screen.Bounds.Bottom - toast.Height - 60);

            toast.Show();

             //淡入动画
            var fadeIn = new Timer { Interval = 20 };
            fadeIn.Tick += (s, e) =>
            {
                // Opacity rises 0.05 per tick from 0 until it reaches at least 0.9, which takes
                // about 18 ticks or roughly 360 ms.
                if (toast.Opacity < 0.9) toast.Opacity += 0.05;
                else fadeIn.Stop();
            };
            fadeIn.Start();

            // 延迟后淡出关闭
            Task.Delay(duration).ContinueWith(t =>
            {
                // The continuation runs on a thread-pool thread after duration ms. It skips the
                // fade-out when the toast was already disposed.
                if (toast.IsDisposed) return;

                // Opacity falls 0.05 per tick from about 0.9 until it is 0.1 or lower, which takes
                // roughly 16 ticks or 320 ms, before the form is closed and disposed.
                var fadeOut = new Timer { Interval = 20 };
                fadeOut.Tick += (s1, e1) =>
                {
                    if (toast.Opacity > 0.1)
                        toast.Opacity -= 0.05;
                    else
                    {
                        fadeOut.Stop();
                        toast.Close();
                        toast.Dispose();
                    }
                };
                // Starting the timer through toast.Invoke puts the start on the form's UI thread.
                if (toast.InvokeRequired)
                    toast.Invoke(new System.Action(() => fadeOut.Start()));
                else
                    fadeOut.Start();
            });
        }
    }
}
