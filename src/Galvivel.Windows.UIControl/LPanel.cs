using System;
using System.Windows.Forms;
using Galvivel.Windows.UIControl.Common;

namespace Galvivel.Windows.UIControl
{
    /// <summary>
    /// 面板：双缓冲绘制，支持透明背景，记录鼠标状态
    /// </summary>
    public class LPanel : Panel
    {
        #region 构造

        /// <summary>
        /// 创建面板
        /// </summary>
        public LPanel()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw, true);
        }

        #endregion

        #region 属性

        /// <summary>
        /// 控件层级深度（0 为最底层）
        /// </summary>
        public int Depth { get; set; }

        /// <summary>
        /// 鼠标状态，随鼠标移入、移出更新
        /// </summary>
        public MouseState MouseState { get; set; } = MouseState.OUT;

        #endregion

        #region 鼠标

        protected override void OnMouseEnter(EventArgs e)
        {
            MouseState = MouseState.HOVER;
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            MouseState = MouseState.OUT;
            base.OnMouseLeave(e);
        }

        #endregion
    }
}
