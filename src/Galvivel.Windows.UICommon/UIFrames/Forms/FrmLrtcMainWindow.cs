/*
 * Provides a themed main window that hosts a Chromium browser inside a panel docked to the bottom,
 * with the panel's height kept at the form height minus 40. The constructor subscribes to
 * EventHelper.SelectShareWindow and Dispose unsubscribes. While subscribed, the window answers
 * share-window requests aimed at itself by showing a window selector and returning the chosen
 * handle. The browser is created in the Load handler, not in the constructor. Its JavaScript API
 * object is registered before the browser is added to the panel.
 */
using System;
using System.Windows.Forms;
using CefSharp;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.BaseModel.GalvivelWindows;
using Galvivel.Windows.CefBrowser;
using Galvivel.Windows.Models.Event;
using Galvivel.Windows.UICommon.Resources;
using Galvivel.Windows.UIControl;

namespace Galvivel.Windows.UICommon.UIFrames.Forms
{
    public class FrmLrtcMainWindow : LForm, IWindowUseBrower
    {
        /// <summary>
        /// 加载的网址
        /// </summary>
        public string Url { get; set; }
        private ChromiumWebBrowser browser;
        private System.ComponentModel.IContainer components;
        private Panel panelBase;

        /// <summary>
        /// Applies the title, icon and theme colours from resources and sets a 1100×768 minimum
        /// size. It subscribes to share-window requests and sizes the browser panel once, before
        /// the form is shown.
        /// </summary>
        public FrmLrtcMainWindow(AppClientType clientType, string appName, string url)
        {
            this.InitializeComponent();

            this.Text = appName;
            this.Icon = ResourceHelper.GetIcon("logo");
            // 设置标题栏、标语和边框颜色
            var barBg = ResourceHelper.GetColor("color-titlebar-background");
            var titleColor = ResourceHelper.GetColor("color-title");
            var borderColor = ResourceHelper.GetColor("color-form-border");
            // 修改了标题栏文字和边框颜色
            this.TitleBarBackgroundColor = barBg;
            this.BorderColor = borderColor;
            this.TitleColor = titleColor;
            this.MinimumSize = new System.Drawing.Size(1100, 768);

            Url = url;
            EventHelper.SelectShareWindow += SelectShareWindowAsync;
            ChangeWindowSize();
        }

        /// <summary>
        /// Returns IntPtr.Zero for a null form, for a form other than this one, or when the dialog
        /// is cancelled. If called off the UI thread for this form, the dialog is marshalled with
        /// BeginInvoke and its result or exception is passed back through a TaskCompletionSource.
        /// On the UI thread the dialog runs directly.
        /// </summary>
        private async System.Threading.Tasks.Task<IntPtr> SelectShareWindowAsync(Form form)
        {
            if (form == null)
            {
                return IntPtr.Zero;
            }
            if (form == this && form.InvokeRequired)
            {
                var tcs = new System.Threading.Tasks.TaskCompletionSource<IntPtr>();
                form.BeginInvoke(new Action(async () =>
                {
                    try 
                    {
                        using (var win = new FrmLtrcWindowSelector())
                        {
                            if (win.ShowDialog() == DialogResult.OK)
                            {
                                tcs.SetResult(win.SelectedHandle);
                            }
                            else
                            {
                                tcs.SetResult(IntPtr.Zero);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        tcs.SetException(ex);
                    }
                }));
                return await tcs.Task;
            }
            if (form != this)
            {
                return IntPtr.Zero;
            }
            using (var win = new FrmLtrcWindowSelector())
            {
                if (win.ShowDialog() == DialogResult.OK)
                {
                    return win.SelectedHandle;
                }
                return IntPtr.Zero;
            }
        }

        /// <summary>
        /// Leaves 40 pixels above the bottom-docked panel.
        /// </summary>
        private void ChangeWindowSize()
        {
            this.panelBase.Height = this.Height - 40;
        }


/// <summary>
/// Creates the browser for Url with the develop-mode flag. Legacy binding is enabled before
/// GalvivelJsApi is registered for async calls; the page can then reach the API under that name.
/// </summary>
private void FrmNewPage_Load(object sender, EventArgs e)
{
    // 创建浏览器
    browser = new ChromiumWebBrowser(Url, null, AppBaseConfig.Instance.IsDevelopMode);
    browser.SetDefaultErrorPage();
    // 设置Javascript对象
    GalvivelJsApi jsApi = new GalvivelJsApi(browser, this);
    browser.JavascriptObjectRepository.Settings.LegacyBindingEnabled = true;
    browser.JavascriptObjectRepository.Register("GalvivelJsApi", jsApi, isAsync: true, options: BindingOptions.DefaultBinder);
    this.panelBase.Controls.Add(browser);
}

        private void FrmNewPage_SizeChanged(object sender, EventArgs e)
        {
            this.ChangeWindowSize();
        }

        /// <summary>
        /// Disposes the browser and clears the field, so a second call finds null and does nothing.
        /// </summary>
        public void CloseWindow()
        {
            try
            {
                browser?.Dispose();
                browser = null;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Unsubscribes first so the event source no longer holds or calls this window.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            EventHelper.SelectShareWindow -= SelectShareWindowAsync; // 关闭后不再应答选择共享窗口
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panelBase = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // panelBase
            // 
            this.panelBase.BackColor = System.Drawing.Color.Transparent;
            this.panelBase.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBase.Location = new System.Drawing.Point(0, 38);
            this.panelBase.Name = "panelBase";
            this.panelBase.Padding = new System.Windows.Forms.Padding(1, 0, 2, 2);
            this.panelBase.Size = new System.Drawing.Size(930, 485);
            this.panelBase.TabIndex = 0;
            // 
            // FrmLrtcMainWindow
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ButtonColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(930, 523);
            this.Controls.Add(this.panelBase);
            this.Name = "FrmLrtcMainWindow";
            this.RoundCorners = true;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TitleColor = System.Drawing.Color.DarkBlue;
            this.Load += new System.EventHandler(this.FrmNewPage_Load);
            this.SizeChanged += new System.EventHandler(this.FrmNewPage_SizeChanged);
            this.ResumeLayout(false);
        }
    }
}
