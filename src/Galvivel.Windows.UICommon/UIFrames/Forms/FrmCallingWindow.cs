/*
 * Shows one themed window that hosts a Chromium browser at a given URL and exposes a script API
 * object to the page. The constructor applies resource colors and stores the URL, and the browser
 * is created only when the form loads, then added to panelBase. SizeChanged keeps the panel height
 * in step with the form, and CloseWindow releases the browser.
 */
using CefSharp;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.BaseModel.GalvivelWindows;
using Galvivel.Windows.UICommon.Resources;
using Galvivel.Windows.UIControl;
using Galvivel.Windows.WebResourceManage;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Galvivel.Windows.UICommon.UIFrames.Forms
{
    /// <summary>
    /// 呼叫页面
    /// </summary>
    public class FrmCallingWindow : LForm, IWindowUseBrower
    {
        /// <summary>
        /// Null until Load runs and again after CloseWindow.
        /// </summary>
        private Galvivel.Windows.CefBrowser.ChromiumWebBrowser browser;
        private IContainer components;
        private Panel panelBase;

        public string Url { get; set; }

        public FrmCallingWindow(AppClientType clientType, string windowTitle, string url)
        {
            InitializeComponent();
            this.Text = windowTitle;
            this.Icon = ResourceHelper.GetIcon("logo");
            var titleBarBackgroundColor = ResourceHelper.GetColor("color-titlebar-background");
            var titleColor = ResourceHelper.GetColor("color-title");
            var borderColor = ResourceHelper.GetColor("color-form-border");
            this.TitleBarBackgroundColor = titleBarBackgroundColor;
            this.BorderColor = borderColor;
            this.TitleColor = titleColor;
            this.MinimumSize = new System.Drawing.Size(1100, 768);

            Url = url;
            // Runs after InitializeComponent, because panelBase is created there.
            ChangeWindowSize();
        }

        private void ChangeWindowSize()
        {
            // The panel is docked to the bottom, so this leaves a 40-pixel strip above it; for
            // example, a form height of 768 gives a panel height of 728.
            panelBase.Height = this.Height - 40;
        }

        private void FrmNewPage_Load(object sender, EventArgs e)
        {
            browser = new Galvivel.Windows.CefBrowser.ChromiumWebBrowser(Url, isDevelopMode: AppBaseConfig.Instance.IsDevelopMode);
            browser.SetDefaultErrorPage();
            //处理js
            GalvivelJsApi galvivelJs = new(browser, this);
            // Legacy binding must be turned on before Register so the page can reach the object
            // under the name "GalvivelJsApi" without binding it first in script.
            browser.JavascriptObjectRepository.Settings.LegacyBindingEnabled = true;
            browser.JavascriptObjectRepository.Register("GalvivelJsApi", galvivelJs, true);
            panelBase.Controls.Add(browser);
        }

        private void FrmNewPage_SizeChanged(object sender, EventArgs e)
        {
            ChangeWindowSize();
        }

        public void CloseWindow()
        {
            try
            {
                // Exceptions are ignored, and setting the field to null makes later calls do
                // nothing.
                browser?.Dispose();
                browser = null;
            }
            catch (Exception)
            {
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            // FrmCallingWindow
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ButtonColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(930, 523);
            this.Controls.Add(this.panelBase);
            this.Name = "FrmNewPage";
            this.RoundCorners = true;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TitleColor = System.Drawing.Color.DarkBlue;
            this.Load += new System.EventHandler(this.FrmNewPage_Load);
            this.SizeChanged += new System.EventHandler(this.FrmNewPage_SizeChanged);
            this.ResumeLayout(false);
        }
    }
}
