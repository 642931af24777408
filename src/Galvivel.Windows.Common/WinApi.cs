/*
 * Window helpers built only on WinForms and GDI+. One brings an existing form of this process to
 * the front. The other builds a rounded-rectangle region as a native region handle, from a
 * GraphicsPath of four corner arcs.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Galvivel.Windows.Common
{
    /// <summary>
    /// 窗口相关的系统功能（用 WinForms/GDI+ 实现，不调用 user32/gdi32，Mono 下同样可用）
    /// </summary>
    public static class WinApi
    {
        /// <summary>
        /// 把已存在的窗口还原并激活到最前端
        /// </summary>
        public static void RaiseExistProcess(IntPtr hwnd)
        {
            // FromHandle only finds controls created in this process, so any other handle, or a
            // control that is not a Form, does nothing.
            if (Control.FromHandle(hwnd) is Form form)
            {
                // The form is restored only when minimized, so a maximized window stays maximized.
                if (form.WindowState == FormWindowState.Minimized)
                {
                    form.WindowState = FormWindowState.Normal;
                }
                form.Activate();
            }
        }

        /// <summary>
        /// 圆角矩形区域（供 Region.FromHrgn 使用）
        /// </summary>
        public static IntPtr CreateRoundRectRgn(int left, int top, int right, int bottom, int widthEllipse, int heightEllipse)
        {
            using (var path = new GraphicsPath())
            using (var bitmap = new Bitmap(1, 1))
            using (var graphics = Graphics.FromImage(bitmap))
            {
                // The arcs run clockwise from the top-left corner (180–270°, 270–360°, 0–90°,
                // 90–180°), and the ellipse sizes are the corner diameters.
                path.AddArc(left, top, widthEllipse, heightEllipse, 180, 90);
                path.AddArc(right - widthEllipse, top, widthEllipse, heightEllipse, 270, 90);
                path.AddArc(right - widthEllipse, bottom - heightEllipse, widthEllipse, heightEllipse, 0, 90);
                path.AddArc(left, bottom - heightEllipse, widthEllipse, heightEllipse, 90, 90);
                path.CloseFigure();
                // GetHrgn needs a Graphics, which the throwaway 1×1 bitmap supplies.
                return new Region(path).GetHrgn(graphics);
            }
        }
    }
}
