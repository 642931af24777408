using System;
using System.Drawing;
using System.Windows.Forms;
using Galvivel.Windows.UIControl.Common;
using Galvivel.Windows.UIControl.Common.FontManage;

namespace Galvivel.Windows.UIControl
{
    /// <summary>
    /// 标签：支持字体类型、禁用时的文字颜色；链接样式的字体类型显示手形光标并在悬停时加下划线
    /// </summary>
    public class LLabel : Label
    {
        #region 字段

        private fontType _fontType = fontType.Body;
        private Color _foreColorDisabled = Color.Empty;
        private bool _hover;

        #endregion

        #region 构造

        /// <summary>
        /// 创建标签
        /// </summary>
        public LLabel()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.SupportsTransparentBackColor, true);
        }

        #endregion

        #region 属性

        /// <summary>
        /// 控件层级深度（0 为最底层）
        /// </summary>
        public int Depth { get; set; }

        /// <summary>
        /// 字体类型，设置后按类型换用字体
        /// </summary>
        public fontType FontType
        {
            get => _fontType;
            set
            {
                _fontType = value;
                Font = FontManager.GetFont(value);
                if (FontManager.IsLink(value))
                {
                    Cursor = Cursors.Hand;
                }
            }
        }

        /// <summary>
        /// 禁用时的文字颜色，为空时按系统禁用样式绘制
        /// </summary>
        public Color ForeColorDisabled
        {
            get => _foreColorDisabled;
            set { _foreColorDisabled = value; Invalidate(); }
        }

        /// <summary>
        /// 鼠标状态，随鼠标移入、移出更新（绘制以实际的鼠标事件为准）
        /// </summary>
        public MouseState MouseState { get; set; } = MouseState.OUT;

        #endregion

        #region 鼠标

        protected override void OnMouseEnter(EventArgs e)
        {
            _hover = true;
            MouseState = MouseState.HOVER;
            if (FontManager.IsLink(_fontType))
            {
                Invalidate();
            }
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            _hover = false;
            MouseState = MouseState.OUT;
            if (FontManager.IsLink(_fontType))
            {
                Invalidate();
            }
            base.OnMouseLeave(e);
        }

        #endregion

        #region 绘制

        protected override void OnPaint(PaintEventArgs e)
        {
            var disabled = !Enabled && !_foreColorDisabled.IsEmpty;
            var underline = FontManager.IsLink(_fontType) && _hover;
            // 文字都由 TextRenderer 绘制：Mono 的 Label 只画完整的行，标签高度小于中文行高时什么都不画
            var color = disabled ? _foreColorDisabled : (Enabled ? ForeColor : SystemColors.GrayText);
            var flags = GetTextFormatFlags(TextAlign) | TextFormatFlags.NoPrefix;
            if (!AutoSize)
            {
                flags |= TextFormatFlags.WordBreak;
            }
            var bounds = new Rectangle(Padding.Left, Padding.Top, Width - Padding.Horizontal, Height - Padding.Vertical);
            if (underline)
            {
                using (var font = new Font(Font, Font.Style | FontStyle.Underline))
                {
                    TextRenderer.DrawText(e.Graphics, Text, font, bounds, color, flags);
                }
            }
            else
            {
                TextRenderer.DrawText(e.Graphics, Text, Font, bounds, color, flags);
            }
        }

        /// <summary>
        /// 把 <see cref="ContentAlignment"/> 换算成 <see cref="TextFormatFlags"/>
        /// </summary>
        private static TextFormatFlags GetTextFormatFlags(ContentAlignment alignment)
        {
            switch (alignment)
            {
                case ContentAlignment.TopLeft: return TextFormatFlags.Top | TextFormatFlags.Left;
                case ContentAlignment.TopCenter: return TextFormatFlags.Top | TextFormatFlags.HorizontalCenter;
                case ContentAlignment.TopRight: return TextFormatFlags.Top | TextFormatFlags.Right;
                case ContentAlignment.MiddleLeft: return TextFormatFlags.VerticalCenter | TextFormatFlags.Left;
                case ContentAlignment.MiddleRight: return TextFormatFlags.VerticalCenter | TextFormatFlags.Right;
                case ContentAlignment.BottomLeft: return TextFormatFlags.Bottom | TextFormatFlags.Left;
                case ContentAlignment.BottomCenter: return TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter;
                case ContentAlignment.BottomRight: return TextFormatFlags.Bottom | TextFormatFlags.Right;
                default: return TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter;
            }
        }

        #endregion
    }
}
