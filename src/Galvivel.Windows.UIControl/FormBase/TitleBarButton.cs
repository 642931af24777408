using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Galvivel.Windows.UIControl.Common.Helper;

namespace Galvivel.Windows.UIControl.FormBase
{
    /// <summary>
    /// 标题栏按钮的种类
    /// </summary>
    internal enum TitleBarButtonKind
    {
        /// <summary>
        /// 关闭
        /// </summary>
        Close,

        /// <summary>
        /// 最大化 / 还原
        /// </summary>
        Maximize,

        /// <summary>
        /// 最小化
        /// </summary>
        Minimize,

        /// <summary>
        /// 退出登录
        /// </summary>
        Logout
    }

    /// <summary>
    /// 自绘标题栏上的一个按钮：位置、悬停与按下状态，以及绘制
    /// </summary>
    internal sealed class TitleBarButton
    {
        private static readonly Color CloseHoverColor = Color.FromArgb(232, 17, 35);

        /// <summary>
        /// 创建标题栏按钮
        /// </summary>
        /// <param name="kind">按钮种类</param>
        public TitleBarButton(TitleBarButtonKind kind)
        {
            Kind = kind;
        }

        /// <summary>
        /// 按钮种类
        /// </summary>
        public TitleBarButtonKind Kind { get; }

        /// <summary>
        /// 按钮区域（窗体坐标）
        /// </summary>
        public Rectangle Bounds { get; set; }

        /// <summary>
        /// 鼠标是否悬停
        /// </summary>
        public bool Hover { get; set; }

        /// <summary>
        /// 鼠标是否按下
        /// </summary>
        public bool Pressed { get; set; }

        /// <summary>
        /// 绘制按钮
        /// </summary>
        /// <param name="g">画布</param>
        /// <param name="glyphColor">图形和文字颜色</param>
        /// <param name="font">文字字体（退出登录按钮用）</param>
        /// <param name="maximized">窗体是否已最大化（决定画最大化还是还原图形）</param>
        public void Draw(Graphics g, Color glyphColor, Font font, bool maximized)
        {
            if (Hover || Pressed)
            {
                var back = Kind == TitleBarButtonKind.Close
                    ? (Pressed ? DrawHelper.Darken(CloseHoverColor, 0.15F) : CloseHoverColor)
                    : Color.FromArgb(Pressed ? 70 : 40, glyphColor);
                using (var brush = new SolidBrush(back))
                {
                    g.FillRectangle(brush, Bounds);
                }
                if (Kind == TitleBarButtonKind.Close)
                {
                    glyphColor = Color.White;
                }
            }

            var smoothing = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            var cx = Bounds.X + Bounds.Width / 2F;
            var cy = Bounds.Y + Bounds.Height / 2F;
            using (var pen = new Pen(glyphColor, 1.2F))
            {
                switch (Kind)
                {
                    case TitleBarButtonKind.Close:
                        g.DrawLine(pen, cx - 5F, cy - 5F, cx + 5F, cy + 5F);
                        g.DrawLine(pen, cx - 5F, cy + 5F, cx + 5F, cy - 5F);
                        break;
                    case TitleBarButtonKind.Maximize:
                        if (maximized)
                        {
                            g.DrawRectangle(pen, cx - 5F, cy - 3F, 8F, 8F);
                            g.DrawLines(pen, new[] { new PointF(cx - 3F, cy - 3F), new PointF(cx - 3F, cy - 5F), new PointF(cx + 5F, cy - 5F), new PointF(cx + 5F, cy + 3F), new PointF(cx + 3F, cy + 3F) });
                        }
                        else
                        {
                            g.DrawRectangle(pen, cx - 5F, cy - 5F, 10F, 10F);
                        }
                        break;
                    case TitleBarButtonKind.Minimize:
                        g.DrawLine(pen, cx - 5F, cy, cx + 5F, cy);
                        break;
                    case TitleBarButtonKind.Logout:
                        TextRenderer.DrawText(g, "退出登录", font, Bounds, glyphColor,
                            TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix);
                        break;
                }
            }
            g.SmoothingMode = smoothing;
        }
    }
}
