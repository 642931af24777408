using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Galvivel.Windows.UIControl.Common.Helper;
using Galvivel.Windows.UIControl.TableView.Columns;

namespace Galvivel.Windows.UIControl.TableView.TableCells
{
    /// <summary>
    /// 单元格绘制：背景、可选图标（位于文字上方）和文字
    /// </summary>
    internal static class CellPainter
    {
        /// <summary>
        /// 绘制一个单元格
        /// </summary>
        /// <param name="g">画布</param>
        /// <param name="bounds">单元格区域</param>
        /// <param name="backColor">背景色，透明或为空时不填充</param>
        /// <param name="text">文字</param>
        /// <param name="font">字体</param>
        /// <param name="foreColor">文字颜色</param>
        /// <param name="alignment">文字对齐方式（有图标时文字在图标下方居中）</param>
        /// <param name="textIndent">文字左右缩进（像素）</param>
        /// <param name="icon">图标，为空时只画文字</param>
        public static void Draw(Graphics g, Rectangle bounds, Color backColor, string text, Font font, Color foreColor,
            ContentAlignment alignment, int textIndent, Image icon)
        {
            // Empty or inverted bounds paint nothing at all, not even the background.
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }
            if (DrawHelper.IsVisible(backColor))
            {
                using (var brush = new SolidBrush(backColor))
                {
                    g.FillRectangle(brush, bounds);
                }
            }

            // A negative indent counts as 0. The indent is taken off both sides: width 100 with
            // indent 6 gives X+6 and width 88.
            var textBounds = Rectangle.Inflate(bounds, -Math.Max(0, textIndent), 0);
            if (icon != null)
            {
                // 图标在上、文字在下，整体垂直居中
                var textHeight = (int)Math.Ceiling(font.GetHeight(g));
                // The icon is square, at most width minus 8 and at most height minus text height
                // minus 12, never below 0. For 80×60 with text height 16 that is min(72, 32) = 32.
                var iconSize = Math.Max(0, Math.Min(bounds.Width - 8, bounds.Height - textHeight - 12));
                // Centres icon, a 4-pixel gap and the text as one block: (60 − 32 − 16 − 4) / 2 =
                // 4 from the top.
                var top = bounds.Y + (bounds.Height - iconSize - textHeight - 4) / 2;
                var iconRect = new Rectangle(bounds.X + (bounds.Width - iconSize) / 2, top, iconSize, iconSize);
                // The caller's interpolation mode is restored so later drawing on the same
                // Graphics is unaffected.
                var mode = g.InterpolationMode;
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(icon, iconRect);
                g.InterpolationMode = mode;
                textBounds = new Rectangle(textBounds.X, iconRect.Bottom + 4, textBounds.Width, textHeight);
                alignment = ContentAlignment.MiddleCenter;
            }

            // With no text, the background and icon are still drawn.
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            using (var brush = new SolidBrush(foreColor))
            using (var format = ColumnAlignment.CreateFormat(alignment))
            {
                g.DrawString(text, font, brush, textBounds, format);
            }
        }
    }
}
