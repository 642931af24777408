using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.BaseModel.GalvivelWindows;
using Galvivel.Windows.CefBrowser;
using Galvivel.Windows.Models.ApiModels.AppClient;
using Galvivel.Windows.UIControl;
using Galvivel.Windows.UICommon.Resources;
using Galvivel.Windows.UICommon.UIFrames.Common;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Galvivel.Windows.UICommon.UIFrames.Forms
{
    /// <summary>
    /// 类浏览器主窗体：一个浏览器显示首页应用（index_flag 为 1 的 H5 应用，没有时取第一个）
    /// </summary>
    public class FrmMainBrowser : LForm, IWindowApi, IWindowUseBrower
    {
        private readonly ChromiumWebBrowser browser;
        private readonly GalvivelJsApi galvivelJsApi;

        public FrmMainBrowser()
        {
            Text = AppBaseConfig.Instance.AppName;
            Icon = ResourceHelper.GetIcon("logo");
            StartPosition = FormStartPosition.CenterScreen;
            Size = new Size(1280, 800);
            Padding = new Padding(0, TitleBarHeight, 0, 0); // 浏览器避开 LForm 画的标题栏，同其它主窗体
            AppBaseConfig.Instance.MainForm = this;

            var webApps = (AppBaseConfig.Instance.AppResourceInfo as UserWebAppUpdateSettingModel)?.webApps;
            // Prefers the app flagged index_flag 1 and falls back to the first one; a null or
            // empty list leaves app null, so the page is about:blank.
            var app = webApps?.FirstOrDefault(a => a.index_flag == 1) ?? webApps?.FirstOrDefault();
            // For a local app, local_path "D:\apps\h5" and version "2.1" become
            // "D:/apps/h5/2.1/index.html" once backslashes are replaced below.
            string url = app == null ? "about:blank" : app.using_online_url ? app.webapp_url : app.local_path + "/" + app.version + "/index.html";
            browser = new ChromiumWebBrowser(url.Replace(@"\", "/"), isDevelopMode: AppBaseConfig.Instance.IsDevelopMode) { Dock = DockStyle.Fill };
            browser.SetDefaultErrorPage();
            galvivelJsApi = new GalvivelJsApi(browser, this);
            // Legacy binding exposes GalvivelJsApi to the page without it first calling
            // CefSharp.BindObjectAsync.
            browser.JavascriptObjectRepository.Settings.LegacyBindingEnabled = true;
            // Registered in the constructor, before the browser joins the form and loads its first
            // page.
            browser.JavascriptObjectRepository.Register("GalvivelJsApi", galvivelJsApi, isAsync: true, options: CefSharp.BindingOptions.DefaultBinder);
            Controls.Add(browser);
        }

        public void OpenSubWindow(OpenWindowArgs args)
        {
            SubWindowManager.OpenSubWindow(this, args);
        }

        public void CloseWindow()
        {
            // The JS API is released before Close, while the browser still exists.
            galvivelJsApi.Release();
            Close();
        }
    }
}
