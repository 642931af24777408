/*
 * Makes a native window topmost, or takes it out of the topmost band, through Win32 calls given
 * its handle. Both public methods first read the window's current screen rectangle with
 * GetWindowRect. They then pass that rectangle back to SetWindowPos with a different insert-after
 * value, so the window keeps its position and size and only its z-order band changes.
 */
using System;
using System.Runtime.InteropServices;

namespace Galvivel.Windows.Common
{
    /// <summary>
    ///  爲WPF窗體 （不調用.net中的任何方法）使用置頂或取消置頂
    /// </summary>
    public class TopMostWindow
    {
        public const int HWND_TOP = 0;
        public const int HWND_BOTTOM = 1;
        /// <summary>
        /// Win32 sentinel values for SetWindowPos's insert-after handle: -1 puts the window above
        /// all non-topmost windows, and -2 moves it back below every topmost window.
        /// </summary>
        public const int HWND_TOPMOST = -1;
        public const int HWND_NOTOPMOST = -2;
        [DllImport("User32.dll", EntryPoint = "SetWindowPos")]
        public static extern IntPtr SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint wFlags);

        [DllImport("User32.dll", EntryPoint = "GetWindowRect")]
        public static extern bool GetWindowRect(IntPtr hWnd, out WindowRect lpRect);

        [DllImport("user32.dll", EntryPoint = "SwitchToThisWindow")]
        public static extern void SwitchToThisWindow(IntPtr hWnd, bool fAltTab);

        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "GetForegroundWindow")]
        public static extern IntPtr GetForegroundWindow();

        [DllImport("kernel32.dll", EntryPoint = "GetCurrentProcess")]
        public static extern IntPtr GetCurrentProcess();


        /// <summary>
        /// 置頂
        /// </summary>
        /// <param name="hWnd"></param>
        public static void SetTopomost(IntPtr hWnd)
        {
            WindowRect rt = new WindowRect();

            GetWindowRect(hWnd, out rt);
            // Width and height come from the rectangle's edges, so Left 100 and Right 500 give cx
            // 400; with flags 0 the unchanged rectangle is reapplied along with the new z-order.
            SetWindowPos(hWnd, (IntPtr)HWND_TOPMOST, rt.Left, rt.Top, rt.Right - rt.Left, rt.Bottom - rt.Top, 0);
        }

        /// <summary>
        /// 取消置頂
        /// </summary>
        /// <param name="hWnd"></param>
        public static void CancelTopmost(IntPtr hWnd)
        {
            WindowRect rt = new WindowRect();
            GetWindowRect(hWnd, out rt);
            // Using HWND_NOTOPMOST here places the window at the top of the ordinary, non-topmost
            // windows.
            SetWindowPos(hWnd, (IntPtr)HWND_NOTOPMOST, rt.Left, rt.Top, rt.Right - rt.Left, rt.Bottom - rt.Top, 0);
        }
    }
}
