namespace Galvivel.Windows.UIControl.Common
{
    /// <summary>
    /// 鼠标相对控件的状态，控件据此绘制悬停、按下等效果
    /// </summary>
    public enum MouseState
    {
        /// <summary>
        /// 鼠标悬停在控件上
        /// </summary>
        HOVER,

        /// <summary>
        /// 鼠标在控件上按下
        /// </summary>
        DOWN,

        /// <summary>
        /// 鼠标不在控件上
        /// </summary>
        OUT
    }
}
