namespace Galvivel.Windows.UIControl
{
    /// <summary>
    /// 输入框边框样式
    /// </summary>
    public enum TextBoxBorderType
    {
        /// <summary>
        /// 默认：圆角边框
        /// </summary>
        Default,

        /// <summary>
        /// 四周边框（圆角）
        /// </summary>
        All,

        /// <summary>
        /// 直角矩形边框
        /// </summary>
        Rectangle,

        /// <summary>
        /// 底部横线，贯穿整个输入框（含前缀文字）
        /// </summary>
        Bottom,

        /// <summary>
        /// 下划线，只在输入区域下方（不含前缀文字）
        /// </summary>
        Underline,

        /// <summary>
        /// 底部细线，获得焦点时不加粗（用于透明输入框）
        /// </summary>
        BottomLine
    }
}
