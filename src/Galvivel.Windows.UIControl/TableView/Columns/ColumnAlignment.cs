using System.Drawing;

namespace Galvivel.Windows.UIControl.TableView.Columns
{
    /// <summary>
    /// 列（单元格）文字对齐方式换算为 GDI+ 的 <see cref="StringFormat"/>
    /// </summary>
    internal static class ColumnAlignment
    {
        /// <summary>
        /// 按 <see cref="ContentAlignment"/> 创建文字格式（单行、超长省略），调用方负责释放
        /// </summary>
        /// <param name="alignment">对齐方式</param>
        public static StringFormat CreateFormat(ContentAlignment alignment)
        {
            // Every format is single-line with an ellipsis. The caller disposes it; a GDI+
            // StringFormat holds native resources.
            var format = CreateSingleLine();
            switch (alignment)
            {
                case ContentAlignment.TopLeft:
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.BottomLeft:
                    format.Alignment = StringAlignment.Near;
                    break;
                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    format.Alignment = StringAlignment.Far;
                    break;
                // The centre column, and any value outside the nine named members, falls back to
                // Center.
                default:
                    format.Alignment = StringAlignment.Center;
                    break;
            }
            // Vertical placement is worked out on its own, so each of the nine values maps to one
            // horizontal and one vertical pair.
            switch (alignment)
            {
                case ContentAlignment.TopLeft:
                case ContentAlignment.TopCenter:
                case ContentAlignment.TopRight:
                    format.LineAlignment = StringAlignment.Near;
                    break;
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    format.LineAlignment = StringAlignment.Far;
                    break;
                default:
                    format.LineAlignment = StringAlignment.Center;
                    break;
            }
            return format;
        }

        private static StringFormat CreateSingleLine()
        {
            // NoWrap keeps text on one line. EllipsisCharacter cuts at a character and appends an
            // ellipsis when the text is wider than the layout box.
            return new StringFormat(StringFormatFlags.NoWrap)
            {
                Trimming = StringTrimming.EllipsisCharacter
            };
        }
    }
}
