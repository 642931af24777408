/*
 * Holds one product's UI state: its top navigation menu items, its embedded browser and a product
 * type string.
 */
using Galvivel.Windows.CefBrowser;
using Galvivel.Windows.UIControl.Controls;
using System.Collections.Generic;

namespace Galvivel.Windows.UICommon.UIFrames.Forms
{
    /// <summary>
    /// 产品界面
    /// </summary>
    internal class ProductUI
    {
        public ProductUI()
        {
            // Only the list is created here, so callers can add menu items at once; WebkitBrowser
            // and ProductType stay null until assigned.
            ImageNavigationItems = new List<LMenuItem>();
        }

        /// <summary>
        /// 系统顶部菜单
        /// </summary>
        public List<LMenuItem> ImageNavigationItems { get; set; }

        /// <summary>
        /// 内置浏览器对象
        /// </summary>
        public ChromiumWebBrowser WebkitBrowser { get; set; }

        /// <summary>
        /// 产品类型
        /// </summary>
        public string ProductType { get; set; }
    }
}
