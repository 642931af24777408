/*
 * Hosts the main insurance window: one Chromium browser that loads a locally installed H5 web app
 * picked by insurance area, and gives that page a JavaScript API object bound to this form. On
 * Load, the form registers itself as the main form and reads app settings and
 * insuranceSettings.json. It then sets the user info, builds the browser page, starts the
 * login-settings thread and records a login report. Activation, deactivation and closing are
 * reported to the database or to LoginBusiness. The base panel's height is kept tied to the form's
 * height.
 */
using Galvivel.Windows.AppBusiness.General;
using Galvivel.Windows.AppBusiness.OpenJs;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.AppBusiness.WebApis;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.BaseModel.GalvivelWindows;
using Galvivel.Windows.CefBrowser;
using Galvivel.Windows.Common;
using Galvivel.Windows.Common.Utils;
using Galvivel.Windows.MedicalInsurance.MedicalInsurance;
using Galvivel.Windows.Models.ApiModels.AppClient;
using Galvivel.Windows.SystemLog;
using Galvivel.Windows.UICommon.UIFrames.Common;
using Galvivel.Windows.UIControl;
using System;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace Galvivel.Windows.UICommon.UIFrames.Forms
{
    public class FrmInsuranceMain : LForm, IWindowApi, IWindowUseBrower
    {
        ToastDialog _toastDialog;
        Dispatcher _dispatcher;

        private IContainer components;
        private LPanel panelBase;
        private LPanel panelRight;
        private LTabControl pageList;
        private TabPage tabPage1;
        private TabPage tabPage2;

        public FrmInsuranceMain()
        {
            // Must run first, because ChangeWindowSize below reads panelBase, which is only
            // created inside InitializeComponent.
            InitializeComponent();
            this._toastDialog = new ToastDialog();
            this._dispatcher = new Dispatcher(this);
            this.Text = AppBaseConfig.Instance.AppName;
            Icon = Resources.ResourceHelper.GetIcon("logo");

            //设置标题颜色
            var titleBackColor = Resources.ResourceHelper.GetColor("color-titlebar-background");
            var titleColor = Resources.ResourceHelper.GetColor("color-title");
            var borderColor = Resources.ResourceHelper.GetColor("color-form-border");
            TitleBarBackgroundColor = titleBackColor;
            TitleColor = titleColor;
            BorderColor = borderColor;
            // With this minimum height of 800, ChangeWindowSize never makes panelBase shorter than
            // 760.
            this.MinimumSize = new System.Drawing.Size(1280, 800);
            ChangeWindowSize();
        }

        private void FrmMain_Load(object sender, EventArgs e)
        {
            //判断是否已经运行
            WinApi.RaiseExistProcess(this.Handle);
            //1、在公共参数中心中注入主窗口
            AppBaseConfig.Instance.MainForm = this;
            AppBaseConfig.Instance.AppLoginTime = DateTimeOffset.Now.ToUnixTimeSeconds();
            var environment = Convert.ToInt32(ConfigurationManager.AppSettings["Environment"]);
            var url = ConfigurationManager.AppSettings["InsuranceApiUrl"];
            var voucherUrl = ConfigurationManager.AppSettings["ElectronicVoucherUrl"];
            var prescriptionUrl = ConfigurationManager.AppSettings["ElectronicPrescriptionUrl"];
            // An empty or missing IsProxy gives false. Any other value goes through
            // Convert.ToBoolean, which throws on text that is not "true" or "false".
            var isProxy = !string.IsNullOrEmpty(ConfigurationManager.AppSettings["IsProxy"])? Convert.ToBoolean(ConfigurationManager.AppSettings["IsProxy"]) : false;
            var proxyUrl = ConfigurationManager.AppSettings["ProxyUrl"];
            // An empty DataSourceType falls back to the Pharmacy name before it is turned into the
            // enum.
            var dataSourceStr = string.IsNullOrEmpty(ConfigurationManager.AppSettings["DataSourceType"]) ? nameof(DataSourceType.Pharmacy) : ConfigurationManager.AppSettings["DataSourceType"];
            var dataSourceType = EnumExt.ConvertStringToEnum<DataSourceType>(dataSourceStr);
            var settings = ConfigHelper.ReadConfig<InsuranceSettingsModel>("UserConfig", "insuranceSettings.json");
            if (settings != null)
            {
                var area = EnumExt.ConvertStringToEnum<InsuranceArea>(settings.area);
                var useProxy = settings.useProxy;
                var institutionType = settings.institutionType == "1";
                var proxyIp = settings.proxyIp;
                var insuranceApiUrl = settings.insuranceApiUrl;
                var electronicVoucherUrl = settings.electronicVoucherUrl;
                var electronicPrescriptionUrl = settings.electronicPrescriptionUrl;
            }
            // If the settings file could not be read, settings is null, and id and name are set to
            // null instead of throwing.
            AppBaseConfig.Instance.UserInfo = new UserInfoModel
            {
                id = settings?.institutionId,
                name = settings?.institutionName
            };
            ExecuteWebLoadedCommand();
            // A Thread created this way is a foreground thread, so a long DoAfterLoginSettings
            // keeps the process alive until it returns.
            var loginBusiness = new Thread(LoginBusiness.DoAfterLoginSettings);
            loginBusiness.Start();//下发登录参数
            Service.Database.DbService.GetInstance().SaveLoginBehaviorReport("login");
        }

        /// <summary>
        /// 执行网页加载操作
        /// </summary>
        private void ExecuteWebLoadedCommand()
        {
            try
            {
                // Removes the two designer placeholder pages, so the browser page added below ends
                // up at index 0.
                this.pageList.TabPages.Clear();
                var page = new TabPage();

                string address = string.Empty;
                var area = InsuranceContext.Instance.InsuranceSetting.Area.ToString().ToLower();
                // The as cast yields null if AppResourceInfo is another type; the resulting
                // NullReferenceException is caught below. Find returns the first non-"common"
                // package whose name ends with the lower-cased area, compared case-insensitively.
                var h5App = (AppBaseConfig.Instance.AppResourceInfo as UserWebAppUpdateSettingModel).webApps.Find(x => !x.app_package_name.StartsWith("common") && x.app_package_name.EndsWith(area, StringComparison.OrdinalIgnoreCase));
                if (h5App != null)
                {
                    // Example: local_path "C:\apps\h5" and version "1.2" combine to
                    // "C:\apps\h5\1.2". Trimming and then replacing slashes gives
                    // "C:/apps/h5/1.2/index.html". If no app matches, address stays empty.
                    address = Path.Combine(h5App.local_path, h5App.version).TrimEnd('\\').TrimEnd('/');
                    address = address.Replace("\\", "/") + "/index.html";
                }

                var chromiumWebBrowser = new ChromiumWebBrowser(address);
                chromiumWebBrowser.SetDefaultErrorPage();
                var galvivelJsApi = new GalvivelJsApi(chromiumWebBrowser, this);
                // Legacy binding makes GalvivelJsApi available to the page without an explicit
                // bind call. Because the object is registered as async, its methods return
                // promises to JavaScript.
                chromiumWebBrowser.JavascriptObjectRepository.Settings.LegacyBindingEnabled = true;
                chromiumWebBrowser.JavascriptObjectRepository.Register("GalvivelJsApi", galvivelJsApi, isAsync: true, options: CefSharp.BindingOptions.DefaultBinder);
                chromiumWebBrowser.Dock = DockStyle.Fill;
                chromiumWebBrowser.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                chromiumWebBrowser.Location = new System.Drawing.Point(0, 0);
                chromiumWebBrowser.Margin = new Padding(0);
                page.Controls.Add(chromiumWebBrowser);
                pageList.TabPages.Add(page);
                pageList.ShowTab(0);
            }
            catch (Exception ex)
            {
                // On any failure the error is uploaded as Fatal, and the form is left with no
                // browser page.
                LogHelper.UploadLog(new LogViewModel(GalvivelLogLevel.Fatal, LogViewModel.ErrorCode_MainLoadMenuFail, $"主界面加载菜单出错{ex.Message + ex.StackTrace}", "FrmMain.LoadToolbars", "", ""));
            }
        }

        private void ChangeWindowSize()
        {
            // panelBase is docked to the bottom, so the top 40 pixels of the form stay outside it.
            this.panelBase.Height = this.Height - 40;
        }

        private void FrmMain_SizeChanged(object sender, EventArgs e)
        {
            ChangeWindowSize();
        }

        private void FrmMain_FormClosing(object sender, FormClosingEventArgs e)
        {

            // Closing the form hands shutdown of the whole application to LoginBusiness.
            LoginBusiness.ExitApp();
        }

        private void FrmMain_Activated(object sender, EventArgs e)
        {
            System.Diagnostics.Trace.WriteLine("Activated");
            // Gaining focus is recorded as "switchBack"; losing focus, below, is recorded as
            // "switchFront".
            Service.Database.DbService.GetInstance().SaveLoginBehaviorReport("switchBack");
        }

        private void FrmMain_Deactivate(object sender, EventArgs e)
        {
            System.Diagnostics.Trace.WriteLine("Deactivate");
            Service.Database.DbService.GetInstance().SaveLoginBehaviorReport("switchFront");
        }

        private void Behavior_Click(object sender, EventArgs e)
        {
            LoginBusiness.UploadAPPBehavior(sender);
        }

        public void OpenSubWindow(OpenWindowArgs args)
        {
            SubWindowManager.OpenSubWindow(this, args);
        }

        public void CloseWindow()
        {
            try
            {
                if (this.pageList?.TabPages?.Count > 0)
                {
                    foreach (TabPage page in this.pageList?.TabPages)
                    {
                        // Only the first control of each page is checked. An empty page makes
                        // Controls[0] throw, and the catch below swallows that exception.
                        var chromiumWebBrowser = page?.Controls[0] as ChromiumWebBrowser;
                        if (chromiumWebBrowser != null)
                        {
                            chromiumWebBrowser.Dispose();
                            chromiumWebBrowser = null;
                        }
                    }
                }
            }
            catch (Exception) { }
        }

        protected override void Dispose(bool disposing)
        {
            // Only the components container is disposed here; the base form handles the rest.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the nesting panelBase → panelRight → pageList. The tab headers are hidden, so
        /// pages can only be switched in code. This method also wires the Load, SizeChanged,
        /// Activated, Deactivate and FormClosing handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelBase = new LPanel();
            this.panelRight = new LPanel();
            this.pageList = new LTabControl();
            this.tabPage1 = new TabPage();
            this.tabPage2 = new TabPage();
            this.panelBase.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.pageList.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelBase
            // 
            this.panelBase.BackColor = System.Drawing.Color.Transparent;
            this.panelBase.Controls.Add(this.panelRight);
            this.panelBase.Depth = 0;
            this.panelBase.Dock = DockStyle.Bottom;
            this.panelBase.Location = new System.Drawing.Point(0, 390);
            this.panelBase.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.panelBase.Name = "panelBase";
            this.panelBase.Padding = new Padding(1, 0, 2, 2);
            this.panelBase.Size = new System.Drawing.Size(1280, 410);
            this.panelBase.TabIndex = 1;
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add(this.pageList);
            this.panelRight.Depth = 0;
            this.panelRight.Dock = DockStyle.Fill;
            this.panelRight.Location = new System.Drawing.Point(1, 0);
            this.panelRight.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(1277, 408);
            this.panelRight.TabIndex = 1;
            // 
            // pageList
            // 
            this.pageList.Controls.Add(this.tabPage1);
            this.pageList.Controls.Add(this.tabPage2);
            this.pageList.Depth = 0;
            this.pageList.Dock = DockStyle.Fill;
            this.pageList.DrawMode = TabDrawMode.OwnerDrawFixed;
            this.pageList.HideTabs = true;
            this.pageList.ItemSize = new System.Drawing.Size(635, 22);
            this.pageList.Location = new System.Drawing.Point(0, 0);
            this.pageList.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.pageList.Name = "pageList";
            this.pageList.Padding = new System.Drawing.Point(0, 0);
            this.pageList.SelectedIndex = 0;
            this.pageList.Size = new System.Drawing.Size(1277, 408);
            this.pageList.SizeMode = TabSizeMode.Fixed;
            this.pageList.TabHeight = 22;
            this.pageList.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Location = new System.Drawing.Point(0, 0);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(1277, 408);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Location = new System.Drawing.Point(0, 0);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(1147, 408);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // FrmInsuranceMain
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ButtonColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1280, 800);
            this.Controls.Add(this.panelBase);
            this.Name = "FrmInsuranceMain";
            this.RoundCorners = true;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Window";
            this.TitleColor = System.Drawing.Color.White;
            this.Activated += new EventHandler(this.FrmMain_Activated);
            this.Deactivate += new EventHandler(this.FrmMain_Deactivate);
            this.FormClosing += new FormClosingEventHandler(this.FrmMain_FormClosing);
            this.Load += new EventHandler(this.FrmMain_Load);
            this.SizeChanged += new EventHandler(this.FrmMain_SizeChanged);
            this.panelBase.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
            this.pageList.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
