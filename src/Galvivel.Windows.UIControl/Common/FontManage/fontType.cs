namespace Galvivel.Windows.UIControl.Common.FontManage
{
    /// <summary>
    /// 控件字体类型，由 <see cref="FontManager"/> 换算成具体字体（字号均为像素）
    /// </summary>
    public enum fontType
    {
        /// <summary>
        /// 默认：14px 粗体
        /// </summary>
        Default,

        /// <summary>
        /// 正文：12px 常规
        /// </summary>
        Body,

        /// <summary>
        /// 按钮：14px 粗体
        /// </summary>
        Button,

        /// <summary>
        /// 说明文字：14px 粗体
        /// </summary>
        Caption,

        /// <summary>
        /// 14px 粗体
        /// </summary>
        Bold_14px,

        /// <summary>
        /// 20px 常规，链接样式（手形光标，悬停时下划线）
        /// </summary>
        Regular_20px_Link,

        /// <summary>
        /// 一级文字：12px 常规
        /// </summary>
        Level1,

        /// <summary>
        /// 五级标题：24px 粗体
        /// </summary>
        H5,

        /// <summary>
        /// 选项文字：14px 粗体
        /// </summary>
        SourceHanSerifOption161,

        /// <summary>
        /// 选项文字（大）：16px 粗体
        /// </summary>
        SourceHanSerifOption181,

        /// <summary>
        /// 概况标题：14px 粗体
        /// </summary>
        概况标题
    }
}
