using System;
using System.Drawing;

namespace Galvivel.Windows.UIControl.TableView.Tables
{
    /// <summary>
    /// 表格布局：等高的行（纵向列表）和等宽的格（横向标签栏）的位置换算
    /// </summary>
    internal static class TableLayout
    {
        /// <summary>
        /// 第 index 行的区域
        /// </summary>
        /// <param name="index">行序号</param>
        /// <param name="rowHeight">行高</param>
        /// <param name="width">行宽</param>
        public static Rectangle GetRowBounds(int index, int rowHeight, int width)
        {
            // Rows stack from y = 0 with no scroll offset, so row 3 at height 20 starts at y = 60.
            return new Rectangle(0, index * rowHeight, width, rowHeight);
        }

        /// <summary>
        /// 纵坐标所在的行序号，不在任何行上时为 -1
        /// </summary>
        /// <param name="y">纵坐标</param>
        /// <param name="rowHeight">行高</param>
        /// <param name="rowCount">行数</param>
        public static int RowAt(int y, int rowHeight, int rowCount)
        {
            if (y < 0 || rowHeight <= 0)
            {
                return -1;
            }
            var index = y / rowHeight;
            return index < rowCount ? index : -1;
        }

        /// <summary>
        /// 把一行等分成 count 格，取第 index 格的区域（余下的像素分给靠前的格）
        /// </summary>
        /// <param name="index">格序号</param>
        /// <param name="count">格数</param>
        /// <param name="row">行区域</param>
        public static Rectangle GetCellBounds(int index, int count, Rectangle row)
        {
            if (count <= 0)
            {
                return Rectangle.Empty;
            }
            // Multiplies in long so Width × index cannot overflow. Width 10 in 3 cells gives edges
            // 0, 3, 6, 10, so widths 3, 3 and 4, with no gaps between cells.
            var left = row.X + (int)((long)row.Width * index / count);
            var right = row.X + (int)((long)row.Width * (index + 1) / count);
            return new Rectangle(left, row.Y, right - left, row.Height);
        }

        /// <summary>
        /// 横坐标所在的格序号，不在行内时为 -1
        /// </summary>
        /// <param name="x">横坐标</param>
        /// <param name="count">格数</param>
        /// <param name="row">行区域</param>
        public static int CellAt(int x, int count, Rectangle row)
        {
            if (count <= 0 || row.Width <= 0 || x < row.X || x >= row.Right)
            {
                return -1;
            }
            // The inverse of GetCellBounds: offset 5 in width 10 with 3 cells gives 15 / 10 = 1,
            // which lies inside cell 1 (3..6).
            return Math.Min(count - 1, (int)((long)(x - row.X) * count / row.Width));
        }
    }
}
