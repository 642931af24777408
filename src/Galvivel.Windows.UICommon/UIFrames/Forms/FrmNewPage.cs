/*
 * Shows a page in an embedded Chromium browser inside a themed window and gives the page's scripts
 * a bridge object. The constructor applies the theme colors, stores the URL, subscribes to the
 * global full-window media event and sizes the content panel. The browser is only created in the
 * Load handler from Url, so Url must be final before the form is shown. SizeChanged keeps
 * panelBase sized to the window, and CloseWindow releases the browser.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.CefBrowser;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.BaseModel.GalvivelWindows;
using Galvivel.Windows.Models.Event;
using Galvivel.Windows.UICommon.UIFrames.Common;
using Galvivel.Windows.UIControl;

namespace Galvivel.Windows.UICommon.UIFrames.Forms
{
    /// <summary>
    /// 新建窗口
    /// </summary>
    public partial class FrmNewPage : LForm, IWindowUseBrower
    {
        #region 属性

        /// <summary>
        /// 打开窗口的URL
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// 浏览器对象
        /// </summary>
        private ChromiumWebBrowser browser = null;

        #endregion 属性

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="clientType"></param>
        /// <param name="appName"></param>
        /// <param name="url"></param>
        public FrmNewPage(AppClientType clientType, string appName, string url)
        {
            InitializeComponent();
            this.Text = appName;
            this.Icon = Galvivel.Windows.UICommon.Resources.ResourceHelper.GetIcon("logo");
            var defaultColor = Galvivel.Windows.UICommon.Resources.ResourceHelper.GetColor("color-titlebar-background");
            var defaultTitleColor = Galvivel.Windows.UICommon.Resources.ResourceHelper.GetColor("color-title");
            var defaultborderColor = Galvivel.Windows.UICommon.Resources.ResourceHelper.GetColor("color-form-border");
            this.TitleBarBackgroundColor = defaultColor;
            this.BorderColor = defaultborderColor;
            this.TitleColor = defaultTitleColor;
            this.MinimumSize = new System.Drawing.Size(1100, 768);
            this.Url = url;
            // The event is static and shared, so every open FrmNewPage receives each request;
            // OnFullWindowShowMedia filters by form.
            Galvivel.Windows.Models.Event.EventHelper.FullWindowShowMedia += OnFullWindowShowMedia;
            // MinimumSize was just set, so Height is already at least 768 here; for example, 768
            // gives panelBase a height of 728.
            ChangeWindowSize();
        }

        #endregion 构造函数

        #region 私有方法

        /// <summary>
        /// 全局看图
        /// </summary>
        /// <param name="form"></param>
        /// <param name="type"></param>
        /// <param name="backgroundAlpha"></param>
        /// <param name="source"></param>
        private void OnFullWindowShowMedia(Form form, string type, decimal backgroundAlpha, List<string> source)
        {
            // Ignores requests aimed at other windows, since all subscribers see the same event.
            if (form == this)
            {
                if ((form != null) && form.InvokeRequired)
                {
                    // The viewer is built and shown through BeginInvoke so it is created on this
                    // form's UI thread, owned by this form, with the alpha narrowed from decimal
                    // to float.
                    form.BeginInvoke(new Action(() =>
                    {
                        FullWindowImage formFullWindowImage = new FullWindowImage();
                        formFullWindowImage.Show(this, (float)backgroundAlpha, source);
                    }));
                }
            }
        }

        /// <summary>
        /// 调整窗口大小
        /// </summary>
        private void ChangeWindowSize()
        {
            // The 40 pixels left above the bottom-docked panel hold the custom title bar; the
            // designer layout uses the same split (523 total, 485 panel starting at 38).
            panelBase.Height = this.Height - 40;
        }

        /// <summary>
        /// 窗口加载时触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmNewPage_Load(object sender, EventArgs e)
        {
            browser = new ChromiumWebBrowser(Url, null, BaseModel.AppBaseConfig.Instance.IsDevelopMode);
            browser.SetDefaultErrorPage();
            var jsApi = new GalvivelJsApi(browser, this);
            // Legacy binding exposes GalvivelJsApi to page scripts by name, and it is registered
            // before the control is added to panelBase, because legacy-bound objects must be
            // registered before the browser is created.
            browser.JavascriptObjectRepository.Settings.LegacyBindingEnabled = true;
            browser.JavascriptObjectRepository.Register("GalvivelJsApi", jsApi, true, CefSharp.BindingOptions.DefaultBinder);
            panelBase.Controls.Add(browser);
        }

        /// <summary>
        /// Handles every resize, including the ones Windows applies to enforce MinimumSize.
        /// </summary>
        private void FrmNewPage_SizeChanged(object sender, EventArgs e)
        {
            ChangeWindowSize();
        }

        #endregion 私有方法

        #region IWindowUseBrower 接口实现

        /// <summary>
        /// 关闭窗口
        /// </summary>
        public void CloseWindow()
        {
            try
            {
                // Setting the field to null after disposing makes a second call do nothing; any
                // exception during disposal is swallowed so closing the window still proceeds.
                browser?.Dispose();
                browser = null;
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}
