/*
 * Shows a small borderless window that hosts an embedded Chromium page for a human-verification
 * check. The constructor builds the page URL once. It picks the production or test host from
 * AppBaseConfig, then appends a new request id, the lowercased form type and the app name. A new
 * browser, in a new hidden-tab page, is built each time the form becomes visible, and removed each
 * time it is hidden. Each browser gets its own request context and exposes a GalvivelJsApi object,
 * built with this form, to page script.
 */
using System;
using System.Windows.Forms;
using CefSharp;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.CefBrowser;
using Galvivel.Windows.Common;
using Galvivel.Windows.UIControl;
using Galvivel.Windows.UIControl.Common;
using NLog;
using Galvivel.Windows.BaseModel.GalvivelWindows;

namespace Galvivel.Windows.UICommon.UIFrames.Forms
{
    public class FrmVerifyBox : LForm, IWindowUseBrower
    {
        private ChromiumWebBrowser browser;
        private Action<VerifyHumanResult> afterVerify;
        /// <summary>
        /// Filled once in the constructor, so every show of the same instance loads the same
        /// request id.
        /// </summary>
        private string url = "";
        AppClientType _appType;
        private NLog.ILogger _logger = NLog.LogManager.GetCurrentClassLogger();
        private System.ComponentModel.IContainer components = null;
        private LPanel lPanel1;
        private LTabControl lTabControl1;

        public FrmVerifyBox(VerifyBoxFromType type,string qrLoginAppName, Action<VerifyHumanResult> afterVerify)
        {

            if (AppBaseConfig.Instance.Environment == SystemEnvironmentName.Production)
            {
                // Guid format "n" gives 32 hex digits with no hyphens, and the enum value's name
                // is lowercased before it goes into the query.
                url = "https://portal.humancheck.example/index.html#/main/verifyHuman?requestId=" + Guid.NewGuid().ToString("n")+ "&form="+ type.ToString().ToLower()+"&appName="+ qrLoginAppName;
            }
            else
            {
                url = "https://test-portal.humancheck.example/index.html#/main/verifyHuman?requestId=" + Guid.NewGuid().ToString("n")+ "&form="+ type.ToString().ToLower() + "&appName="+ qrLoginAppName;
            }
            InitializeComponent();
            this.afterVerify = afterVerify;
            // Runs after InitializeComponent, so the 330x290 size here replaces the designer's
            // 394x304 client size.
            this.Width = Convert.ToInt32(330);
            this.Height = Convert.ToInt32(290);

            // User painting, painting only in WM_PAINT and double buffering together let the form
            // draw off-screen before it shows on screen.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
        }


        private void CreateBrowser(string url)
        {
            browser = new ChromiumWebBrowser(url, isDevelopMode: AppBaseConfig.Instance.IsDevelopMode);
            browser.LoadError += (sender, args) =>
            {
                // Only these network-level failures swap in the local notice. Its link reloads
                // args.FailedUrl through location.replace. Any other load error leaves the browser
                // as it is.
                if (args.ErrorCode == CefErrorCode.ConnectionAborted || args.ErrorCode == CefErrorCode.ConnectionFailed || args.ErrorCode == CefErrorCode.NameNotResolved || args.ErrorCode == CefErrorCode.InternetDisconnected || args.ErrorCode == CefErrorCode.TimedOut)
                {
                    ((ChromiumWebBrowser)sender).LoadHtml("<body style=\"display: flex; padding:10px; justify-content: center; align-items: center; height: 90vh; margin: 0;\"> <p>验证码暂时无法显示，请【<a href=\"javascript:void(0);\" onclick=\"location.replace('" + args.FailedUrl + "');\">刷新</a>】或重连网络后再试，或者使用其它方式登录！</p>\r\n</body>", "http://localhost/error/");
                }
            };
            // Each browser gets a separate context with no cache path and cookies that are not
            // persisted, so cookies from one shown browser do not carry over to the next.
            browser.RequestContext = new CefSharp.RequestContext(new CefSharp.RequestContextSettings()
            {
                CachePath = null,
                PersistSessionCookies = false
            });
            GalvivelJsApi jsApi = new GalvivelJsApi(browser, this);

            // Legacy binding puts the registered object on the page without an explicit bind call
            // from script. isAsync makes its methods return promises in JavaScript.
            browser.JavascriptObjectRepository.Settings.LegacyBindingEnabled = true;
            browser.JavascriptObjectRepository.Register("GalvivelJsApi", jsApi, isAsync: true,
                    options: CefSharp.BindingOptions.DefaultBinder);

            // The tab control has HideTabs set, so this single page fills the form with no tab
            // strip.
            var tabPage = new TabPage();
            browser.Dock = DockStyle.Fill;

            browser.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left) | AnchorStyles.Right));
            browser.Location = new System.Drawing.Point(0, 0);
            browser.Margin = new System.Windows.Forms.Padding(0);
            tabPage.Controls.Add(browser);
            this.lTabControl1.TabPages.Add(tabPage);
            browser.BringToFront();
        }
        private void RemoveBrowser()
        {
            // BeginInvoke queues the dispose until this handler returns, so the tab pages are
            // cleared first. The field still refers to the disposed browser afterwards.
            this.BeginInvoke(new Action(() =>
            {
                browser?.Dispose();
            }));
            this.lTabControl1.TabPages.Clear();
        }
        //刷新滑块
        public void RefreshVerify()
        {
            // Needs a live browser, which exists only while the form is visible and CloseWindow
            // has not run.
            browser.Refresh();
        }



        private void lButton1_Click(object sender, EventArgs e)
        {
            VerifyHumanResult verifyHumanResult = new VerifyHumanResult()
            {
                code = "0",
                form = "Login",
                requestId = LidGenerator.UUID(),
                token = LidGenerator.UUID()
            };
            afterVerify?.Invoke(verifyHumanResult);
        }
        public void CloseWindow()
        {
            try
            {
                // Disposes and nulls the browser, ignoring any exception, and leaves the form
                // itself open.
                browser?.Dispose();
                browser = null;
            }
            catch (Exception)
            {
            }
        }
        private void FrmVerifyBox_Load(object sender, EventArgs e)
        {

        }

        private void FrmVerifyBox_Shown(object sender, EventArgs e)
        {

        }

        private void FrmVerifyBox_Activated(object sender, EventArgs e)
        {

        }

        private void FrmVerifyBox_SizeChanged(object sender, EventArgs e)
        {

        }

        private void FrmVerifyBox_Deactivate(object sender, EventArgs e)
        {

        }

        private void FrmVerifyBox_VisibleChanged(object sender, EventArgs e)
        {
            // This is the only place that calls CreateBrowser and RemoveBrowser, so the browser's
            // lifetime follows the form's visibility.
            if (this.Visible)
            {
                CreateBrowser(url);
            }
            else
            {
                RemoveBrowser();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// ControlBox off, TitleBarHeight 0 and RoundCorners give a window with no title bar. All
        /// content sits in lTabControl1 inside lPanel1.
        /// </summary>
        private void InitializeComponent()
        {
            this.lPanel1 = new LPanel();
            this.lTabControl1 = new LTabControl();
            this.lPanel1.SuspendLayout();
            this.SuspendLayout();
            // lPanel1
            this.lPanel1.Controls.Add(this.lTabControl1);
            this.lPanel1.Depth = 0;
            this.lPanel1.Dock = DockStyle.Fill;
            this.lPanel1.Location = new System.Drawing.Point(0, 0);
            this.lPanel1.MouseState = MouseState.HOVER;
            this.lPanel1.Name = "lPanel1";
            this.lPanel1.Size = new System.Drawing.Size(394, 304);
            this.lPanel1.TabIndex = 1;
            // lTabControl1
            this.lTabControl1.Depth = 0;
            this.lTabControl1.Dock = DockStyle.Fill;
            this.lTabControl1.DrawMode = TabDrawMode.OwnerDrawFixed;
            this.lTabControl1.HideTabs = true;
            this.lTabControl1.Location = new System.Drawing.Point(0, 0);
            this.lTabControl1.MouseState = MouseState.HOVER;
            this.lTabControl1.Name = "lTabControl1";
            this.lTabControl1.Padding = new System.Drawing.Point(0, 0);
            this.lTabControl1.SelectedIndex = 0;
            this.lTabControl1.Size = new System.Drawing.Size(315, 243);
            this.lTabControl1.SizeMode = TabSizeMode.Fixed;
            this.lTabControl1.TabHeight = 22;
            this.lTabControl1.TabIndex = 0;
            // FrmVerifyBox
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(394, 304);
            this.ControlBox = false;
            this.Controls.Add(this.lPanel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmVerifyBox";
            this.RoundCorners = true;
            this.ShowInTaskbar = false;
            this.TitleBarHeight = 0;
            this.TitleColor = System.Drawing.Color.DarkBlue;
            this.Activated += new EventHandler(this.FrmVerifyBox_Activated);
            this.Deactivate += new EventHandler(this.FrmVerifyBox_Deactivate);
            this.Load += new EventHandler(this.FrmVerifyBox_Load);
            this.Shown += new EventHandler(this.FrmVerifyBox_Shown);
            this.SizeChanged += new EventHandler(this.FrmVerifyBox_SizeChanged);
            this.VisibleChanged += new EventHandler(this.FrmVerifyBox_VisibleChanged);
            this.lPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

    }
    /// <summary>
    /// Plain carrier for a verification outcome. Its property names are lowercase and every
    /// property starts out null.
    /// </summary>
    public class VerifyHumanResult
    {
        // 摘要:
        //     请求code码
        public string code { get; set; } = null;
        // 摘要:
        //     表单类型，Login-登录；原因Register-注册
        public string form { get; set; } = null;
        // 摘要:
        //     每刷新一次验证码产生一个唯一的请求id，用于映射请求验证码和验证两者的对应关系
        public string requestId { get; set; } = null;
        // 摘要:
        //     验证人机成功后生成的token
        public string token { get; set; } = null;
    }
}
