namespace Galvivel.Windows.UIControl.Controls
{
    /// <summary>
    /// 菜单项（<see cref="LMenu"/> 中的一行）
    /// </summary>
    public class LMenuItem
    {
        /// <summary>
        /// 显示的文字
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// 选中或悬停时的图标（本地路径或 http/https 地址），为空时用 <see cref="NormalIconBrush"/>
        /// </summary>
        public string HighLightIconBrush { get; set; }

        /// <summary>
        /// 常态图标（本地路径或 http/https 地址）
        /// </summary>
        public string NormalIconBrush { get; set; }

        /// <summary>
        /// 菜单对应页面的地址
        /// </summary>
        public string UrlPath { get; set; }

        /// <summary>
        /// 菜单对应页面的序号
        /// </summary>
        public int ItemIndex { get; set; }

        /// <summary>
        /// 附加数据
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// 菜单编码
        /// </summary>
        public string Code { get; set; }
    }
}
