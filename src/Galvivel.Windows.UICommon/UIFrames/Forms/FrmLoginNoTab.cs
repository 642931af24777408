/*
 * Drives a modal login dialog with three ways to sign in: phone number plus password, phone number
 * plus SMS code, or a QR-code page hosted in an embedded Chromium browser on a second tab.
 * Password and SMS logins run through DoLogin. The SMS code is requested only after a
 * human-verification box reports success, either through its own callback or through the
 * EventHelper hook. QR results arrive through the EventHelper.QrLogin hook into DoQrLogin. Every
 * successful path stores the mapped login info in AppBaseConfig, raises AppEvent.AppLogin and sets
 * DialogResult to OK, which closes the modal form.
 */
using Galvivel.Windows.AppBusiness.General;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.BaseModel.GalvivelWindows;
using Galvivel.Windows.CefBrowser;
using Galvivel.Windows.Common;
using Galvivel.Windows.Common.Helper;
using Galvivel.Windows.Models;
using Galvivel.Windows.Models.ApiModels.MiddlePlatform;
using Galvivel.Windows.Models.Event;
using Galvivel.Windows.Models.HttpInput.Login;
using Galvivel.Windows.Service.Apis;
using Galvivel.Windows.Service.Database;
using Galvivel.Windows.UICommon.UIFrames.Common;
using Galvivel.Windows.UIControl;
using Galvivel.Windows.UIControl.Common;
using Galvivel.Windows.UIControl.Common.FontManage;
using Galvivel.Windows.UIControl.Common.Helper;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Galvivel.Windows.UICommon.UIFrames.Forms
{
    /// <summary>
    /// Implements IWindowUseBrower so the browser owner can ask the form to release its Chromium
    /// control through CloseWindow.
    /// </summary>
    public class FrmLoginNoTab : LForm, IWindowUseBrower
    {
        // 界面回到主线程
        Common.Dispatcher _dispatcher = null;
        /// <summary>
        /// The client type and the two app names are only passed on to the register,
        /// retrieve-password and bind-phone dialogs, and to the QR URL lookup and verify box.
        /// </summary>
        AppClientType _appClientType;
        string _appName;
        string _webAppName;
        /// <summary>
        /// Seconds left in the resend countdown; DoSendSmsCode and timer1_Tick set it back to 60.
        /// </summary>
        int _seconds = 60;
        /// <summary>
        /// Login mode: 1 means password login and 2 means SMS-code login; it decides which inputs
        /// are shown, which one Enter submits from, and which field DoLogin requires.
        /// </summary>
        int _loginType = 1;
        /// <summary>
        /// Created in LoadQrLoginPage during Load and released by CloseWindow; it is null before
        /// Load and after CloseWindow, hence the null-conditional calls.
        /// </summary>
        ChromiumWebBrowser _qrBrowser = null;
        /// <summary>
        /// Stays empty when the server list has no matching entry; the same URL is reloaded after a
        /// failed QR attempt so a fresh code is shown.
        /// </summary>
        string _qrLoginUrl = string.Empty;
        MaskDialog _maskDialog;
        ToastDialog _toastDialog;
        /// <summary>
        /// Built once in the constructor and reused each time the mask dialog is shown, so its
        /// result callback always targets this form instance.
        /// </summary>
        FrmVerifyBox verifybox;

        private System.ComponentModel.IContainer components = null;
        private LPanel panelMain;
        private TabPage tabPage1;
        private LButton btnPassword;
        private LInputBox txtUserName;
        private LButton btnSignUp;
        private LButton btnVerification;
        private LButton btnLogin;
        private TableLayoutPanel tableLayoutPanel1;
        private LPanel panel1;
        private LPanel panel2;
        private LPanel panel3;
        private LInputBox txtPassword;
        private LCheckbox cbRememberPassword;
        private LButton btnGetValidateCode;
        private LInputBox txtValidateCode;
        private LPanel panel4;
        private LLabel lblMessage;
        private LLabel lblRetrievePassword;
        private LPanel panel5;
        private LLabel lLabel5;
        private LLabel lblPrivacy;
        private LLabel lblService;
        private LLabel lLabel3;
        /// <summary>
        /// Ticks every 1000 ms while the resend countdown runs; it is created with the components
        /// container, so Dispose releases it.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        /// <summary>
        /// Tabs are hidden; page 0 holds the phone login form, and page 1 is the QR page that
        /// LoadQrLoginPage adds at run time.
        /// </summary>
        private LTabControl tabBox;
        private PictureBox picChangeLoginType;

        /// <summary>
        /// Theme colors from ResourceHelper replace the designer colors, so the order matters:
        /// InitializeComponent must run first or these settings would be overwritten.
        /// </summary>
        public FrmLoginNoTab(AppClientType clientType, string appName, string webAppName)
        {
            InitializeComponent();

            _dispatcher = new Common.Dispatcher(this);
            _appClientType = clientType;
            _appName = appName;
            _webAppName = webAppName;

            _maskDialog = new MaskDialog();
            _toastDialog = new ToastDialog();

            this.Icon = Resources.ResourceHelper.GetIcon("logo");
            this.TitleBarBackgroundImage = Resources.ResourceHelper.GetImage("img-login-header");

            this.picChangeLoginType.Image = Properties.Resources.img_qrbutton;

            var buttonBackColor = Resources.ResourceHelper.GetColor("color-button-background");
            var buttonHoverColor = Resources.ResourceHelper.GetColor("color-button-hover");
            var buttonDisabledColor = Resources.ResourceHelper.GetColor("color-button-disabled");
            var labdeColor = Resources.ResourceHelper.GetColor("color-label");
            var linkLabelColor = Resources.ResourceHelper.GetColor("color-linkbutton");
            var borderColor = Resources.ResourceHelper.GetColor("color-form-border");

            this.BorderColor = borderColor;

            #region 登录
            {
                // btnPassword
                this.btnPassword.BackColorFill = buttonBackColor;
                this.btnPassword.BackColorFocused = buttonBackColor;
                this.btnPassword.BackColorHover = buttonHoverColor;
                this.btnPassword.BorderColor = buttonBackColor;
                this.btnPassword.ForeColorDisabled = this.btnPassword.ForeColor;
                this.btnPassword.BackColorDisabled = buttonDisabledColor;

                // btnVerification
                this.btnVerification.BackColorFill = buttonBackColor;
                this.btnVerification.BackColorFocused = buttonBackColor;
                this.btnVerification.BackColorHover = buttonHoverColor;
                this.btnVerification.BorderColor = buttonBackColor;
                this.btnVerification.ForeColorDisabled = this.btnVerification.ForeColor;
                this.btnVerification.BackColorDisabled = buttonDisabledColor;

                // btnLogin
                this.btnLogin.BackColorFill = buttonBackColor;
                this.btnLogin.BackColorFocused = buttonBackColor;
                this.btnLogin.BackColorHover = buttonHoverColor;
                this.btnLogin.BorderColor = buttonBackColor;
                this.btnLogin.ForeColorDisabled = this.btnLogin.ForeColor;
                this.btnLogin.BackColorDisabled = buttonDisabledColor;

                // lblColor
                this.btnSignUp.ForeColor = linkLabelColor;
                this.lblRetrievePassword.ForeColor = linkLabelColor;
                this.lblService.ForeColor = linkLabelColor;
                this.lblPrivacy.ForeColor = linkLabelColor;

                this.cbRememberPassword.ForeColor= linkLabelColor;

                this.btnGetValidateCode.ForeColor = labdeColor;
                this.txtUserName.PrefixTextColor = labdeColor;
                this.txtPassword.PrefixTextColor = labdeColor;
                this.txtValidateCode.PrefixTextColor = labdeColor;

                this.cbRememberPassword.TextColor = labdeColor;

                // Assigning the hook replaces whatever handler it held, so the most recently built
                // login form receives verification results.
                EventHelper.NoticeVerifyHumanResult = DoNoticeVerifyHumanResult;
                verifybox = new FrmVerifyBox(VerifyBoxFromType.Login, _webAppName, result =>
                {
                    // The callback can arrive after the form is closed; the IsDisposed check keeps
                    // it from touching disposed controls.
                    if (result != null && !this.IsDisposed)
                    {
                        _dispatcher.Invoke(() =>
                        {
                            // Only a result code of "0" sends the SMS; the mask is closed for any
                            // result, so a failed check simply returns the user to the form.
                            if (result.code == "0")
                            {
                                DoSendSmsCode(result.token);
                            }
                            _maskDialog?.Close();
                        });
                    }
                });
            }
            #endregion

            #region 账号
            {
                // Credentials are stored only when "remember" was checked at login, so finding a
                // saved record also restores the checkbox. The next password login then keeps
                // saving.
                var loginInput = DbService.GetInstance().QueryLoginUser();
                if (loginInput != null)
                {
                    this.txtUserName.Text = loginInput.userName;
                    this.txtPassword.Text = loginInput.password;
                    this.cbRememberPassword.Checked = true;
                }
            }
            #endregion

            // QR results from the browser page are routed to this form through this global hook,
            // which the assignment replaces.
            EventHelper.QrLogin = DoQrLogin;
        }


        /// <summary>
        /// LoadQrLoginPage has to run after InitializeComponent, because it adds its page to
        /// tabBox, which the designer creates.
        /// </summary>
        private void FrmLogin_Load(object sender, EventArgs e)
        {
            this.BringToFront();

            LoginBusiness.CopyUpdateProgramFiles();
            LoadQrLoginPage();
            ChangeWindowSize();
        }

        /// <summary>
        /// 修改窗口的大小
        /// </summary>
        private void ChangeWindowSize()
        {
            // panelMain is docked to the bottom, so it fills whatever sits below the title bar; a
            // 700-pixel-high form with a 110-pixel title bar leaves 590.
            this.panelMain.Height = this.Height - this.TitleBarHeight;
        }
        private void btnPassword_Click(object sender, EventArgs e)
        {
            _loginType = 1;
            ChangeLoginType();
        }

        private void btnVerification_Click(object sender, EventArgs e)
        {
            _loginType = 2;
            ChangeLoginType();
        }

        /// <summary>
        /// The password box and the code box share one position (177,82), so exactly one is visible
        /// at a time. The button for the current mode is disabled, which makes it look selected.
        /// </summary>
        private void ChangeLoginType()
        {
            this.txtUserName.Visible = false;

            if (_loginType == 1)
            {
                cbRememberPassword.Visible = true;
                txtPassword.Visible = true;
                this.txtValidateCode.Visible = false;
                this.btnGetValidateCode.Visible = false;
                this.btnPassword.Enabled = false;
                this.btnVerification.Enabled = true;
                this.lblRetrievePassword.Visible = true;
            }
            else
            {
                cbRememberPassword.Visible = false;
                txtPassword.Visible = false;
                this.txtValidateCode.Visible = true;
                this.btnGetValidateCode.Visible = true;
                this.btnPassword.Enabled = true;
                this.btnVerification.Enabled = false;
                this.lblRetrievePassword.Visible = false;
            }

            this.txtUserName.Visible = true;
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            DoLogin();
        }

        /// <summary>
        /// Goes through the dispatcher so the label is updated on the form's UI thread; an empty
        /// string clears the text but still leaves the label visible.
        /// </summary>
        private void ShowMessage(string text)
        {
            _dispatcher.Invoke(() =>
            {
                this.lblMessage.Text = text;
                this.lblMessage.Visible = true;
            });
        }

        /// <summary>
        /// Checks run in order and the first failure shows a toast and stops. The order is: phone
        /// not empty, exactly 11 digits, then the field the current mode needs. Password and code
        /// are both sent whatever the mode.
        /// </summary>
        private void DoLogin()
        {
            ShowMessage("");

            string username = this.txtUserName.Text.Trim();
            string userPassword = this.txtPassword.Text.Trim();
            string validateCode = this.txtValidateCode.Text.Trim();
            bool remeberPassword = this.cbRememberPassword.Checked;

            if (string.IsNullOrEmpty(username))
            {
                _toastDialog.ShowDialog(this, "请输入手机号", "确定");
                return;
            }

            // In .NET, \d matches any Unicode decimal digit, so "13800000000" passes while
            // "+8613800000" fails on the plus sign and its length.
            Regex mobileRegex = new Regex("^\\d{11}$");
            if (!mobileRegex.IsMatch(username))
            {
                _toastDialog.ShowDialog(this, "手机号输入有误", "确定");
                return;
            }

            if (_loginType == 1 && string.IsNullOrEmpty(userPassword))
            {
                _toastDialog.ShowDialog(this, "请输入密码", "确定");
                return;
            }

            if (_loginType == 2 && string.IsNullOrEmpty(validateCode))
            {
                _toastDialog.ShowDialog(this, "请输入验证码", "确定");
                return;
            }

            ShowMessage("登录中，请稍后...");

            WebApiResult<LoginViewModel> loginResult = CommonApi.SmsDoLogin(AppBaseConfig.Instance.ClientType, username, userPassword, validateCode, _loginType);
            // A null result gets a generic retry message, while a failed result shows the server's
            // own message.
            if (loginResult == null)
            {
                ShowMessage($"登录出错,请稍后重试...");
                return;
            }

            if (loginResult != null && !loginResult.Success)
            {
                ShowMessage(loginResult.Message);
                return;
            }

            ShowMessage("");

            // A weak-password flag of "1" ends the method without saving credentials, setting
            // LoginInfo or closing the dialog.
            if (loginResult.InnerData?.isWeakPassword == "1")
            {
                this.Invoke(new Action(() =>
                {
                }));
                return;
            }
            else
            {
                // Credentials are saved only for password logins, and the remember flag is passed
                // along so the store can decide what to keep.
                if (_loginType == 1)
                {
                    DbService.GetInstance().SaveUserLogin(username, userPassword, remeberPassword);
                }

                // LoginInfo is set before AppLogin is raised so that handlers can read it. Setting
                // DialogResult then closes the modal form.
                AppBaseConfig.Instance.LoginInfo = ExtendHelper.MapTo<LoginViewModel, LoginInfoModel>(loginResult.InnerData);


                AppEvent.AppLogin?.Invoke(1, true, "");
                base.DialogResult = DialogResult.OK;
            }
        }

        #region 注册相关
        /// <summary>
        /// 注册
        /// </summary>
        private void btnSignUp_Click(object sender, EventArgs e)
        {
            FrmRegister register = new FrmRegister(_appClientType, _appName, _webAppName);
            register.ShowDialog();
        }
        #endregion

        #region 忘记密码
        /// <summary>
        /// 忘记密码
        /// </summary>
        private void lblRetrievePassword_Click(object sender, EventArgs e)
        {
            FrmRetrievePassword retrievePassword = new FrmRetrievePassword(_appClientType, _appName, _webAppName);
            retrievePassword.ShowDialog();
        }
        #endregion

        #region 用户服务协议
        /// <summary>
        /// 用户服务协议
        /// </summary>
        private void lblService_Click(object sender, EventArgs e)
        {
            LoginBusiness.OpenServiceInBorwser(AppBaseConfig.Instance.ClientType, 1);
        }
        #endregion

        #region 隐私服务协议

        private void lblPrivacy_Click(object sender, EventArgs e)
        {
            LoginBusiness.OpenServiceInBorwser(AppBaseConfig.Instance.ClientType, 2);
        }
        #endregion


        /// <summary>
        /// Enter submits only from the field that belongs to the current mode, so Enter in a hidden
        /// box cannot start a login.
        /// </summary>
        private void txtValidateCode_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && _loginType == 2)
            {
                DoLogin();
            }
        }

        private void txtPassword_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && _loginType == 1)
            {
                DoLogin();
            }
        }

        #region "发送手机验证码"

        /// <summary>
        /// Only validates the phone number and opens human verification; the SMS is sent later,
        /// from the verify box callback or DoNoticeVerifyHumanResult. Exceptions are only written
        /// to trace output.
        /// </summary>
        private void btnGetValidateCode_Click(object sender, EventArgs e)
        {
            try
            {
                this.lblMessage.Text = "";
                if (string.IsNullOrEmpty(txtUserName.Text.Trim()))
                {
                    _toastDialog.ShowDialog(this, "请输入手机号", "确定");
                    return;
                }

                Regex mobileRegex = new Regex("^\\d{11}$");
                if (!mobileRegex.IsMatch(txtUserName.Text.Trim()))
                {
                    _toastDialog.ShowDialog(this, "手机号输入有误", "确定");
                    return;
                }

                ShowVerifyHumanBox();
                this.txtValidateCode.Focus();

            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        private void ShowVerifyHumanBox()
        {
            // Shows the reusable verify box inside the mask dialog at 330 by 290 pixels; the mask
            // is closed by the verification result handlers.
            _maskDialog?.ShowDialog(this, verifybox, 330, 290);
        }

        /// <summary>
        /// 接收人类验证的结果
        /// </summary>
        private void DoNoticeVerifyHumanResult(string form, string code, string token)
        {
            try
            {
                _dispatcher.Invoke(() =>
                {
                    if (form == "login")
                    {
                        if (code == "0")
                        {
                            DoSendSmsCode(token);
                        }
                        _maskDialog?.Close();                        
                    }
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 发送验证码
        /// </summary>
        /// <param name="token"></param>
        private void DoSendSmsCode(string token)
        {
            this.btnGetValidateCode.Enabled = false;
            this.txtValidateCode.Select();

            var result = CommonApi.GetLoginValidateCode(this.txtUserName.Text.Trim(), token);
            if (result != null && result.Success)
            {
                _seconds = 60;
                timer1.Start();
                this.txtValidateCode.Focus();
            }
            else
            {
                string msg = result == null ? "获取验证码出错" : result.Message;
                _toastDialog.ShowDialog(this, msg, "确定");
                this.btnGetValidateCode.Enabled = true;
            }
        }


        /// <summary>
        /// The text is set before the decrement, so the first tick shows 60 and the 61st shows 0.
        /// _seconds then drops to -1, which resets the button and stops the timer about 61 seconds
        /// after the SMS was sent.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            this.btnGetValidateCode.Text = $"{_seconds} 秒后重新获取";
            _seconds--;
            if (_seconds < 0)
            {
                _seconds = 60;
                this.btnGetValidateCode.Text = "重新获取";
                timer1.Stop();
                this.btnGetValidateCode.Enabled = true;
            }
        }

        #endregion

        /// <summary>
        /// Picks the entry with the fixed code from the server's QR URL list. A null list or no
        /// match leaves the URL empty. The browser gets its own request context with no cache path
        /// and no persisted session cookies.
        /// </summary>
        private void LoadQrLoginPage()
        {
            var url = CommonApi.GetQrCodeLoginUrl(this._webAppName)?.Find(e => e.code == "galvivel");
            if (url != null)
            {
                _qrLoginUrl = url.login_url;
            }
            _qrBrowser = new ChromiumWebBrowser(_qrLoginUrl, null, AppBaseConfig.Instance.IsDevelopMode);

            _qrBrowser.SetDefaultErrorPage();
            _qrBrowser.RequestContext = new CefSharp.RequestContext(new CefSharp.RequestContextSettings()
            {
                CachePath = null,
                PersistSessionCookies = false,
            });

            GalvivelJsApi galvivelApi = new GalvivelJsApi(_qrBrowser, this);
            _qrBrowser.JavascriptObjectRepository.Settings.LegacyBindingEnabled = true;
            // The object is exposed to page script under this name with async binding and legacy
            // binding enabled, so the page can reach the form through the JS API object.
            _qrBrowser.JavascriptObjectRepository.Register("GalvivelJsApi", galvivelApi, true, CefSharp.BindingOptions.DefaultBinder);

            _qrBrowser.Dock = DockStyle.Fill;
            _qrBrowser.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
            _qrBrowser.Location = new Point(0, 0);
            _qrBrowser.Margin = new Padding(0);
            TabPage panel2 = new TabPage();
            panel2.Controls.Add(_qrBrowser);

            Panel panel = new Panel();
            LLabel lLabel = new LLabel();
            lLabel.Text = "手机号登录";
            lLabel.TextAlign = ContentAlignment.MiddleRight;
            lLabel.FontType = fontType.Regular_20px_Link;
            lLabel.Dock = DockStyle.Right;
            lLabel.Click += new EventHandler(lblChangeLoginType_Click);
            panel.Controls.Add(lLabel);
            panel.Dock = DockStyle.None;
            panel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            panel.Padding = new Padding(0, 0, 10, 0);
            panel.Height = 76;
            panel.BackColor = Color.White;
            panel2.Controls.Add(panel);
            panel.BringToFront();

            // Added after the designer's page, so it gets index 1, the index
            // picChangeLoginType_Click selects; the overlay label switches back to index 0.
            this.tabBox.TabPages.Add(panel2);
        }

        #region 扫描二维码登录

        /// <summary>
        /// The JSON round trip turns the ApiResult of LoginInfoModel into an ApiResult of
        /// LoginViewModel by matching field names. This gives access to fields such as
        /// isWeakPassword and unionid.
        /// </summary>
        private void DoQrLogin(ApiResult<LoginInfoModel> input)
        {
            string str = ConvertUtil.SerializeObject(input);
            var data = ConvertUtil.DeserializeJsonToObject<ApiResult<LoginViewModel>>(str);
            if (data != null && data.Flag && data.ServiceResult != null)
            {
                if (data.ServiceResult.Success)
                {
                    if (data.ServiceResult.InnerData?.isWeakPassword != "1")
                    {
                        AppBaseConfig.Instance.LoginInfo = data.ServiceResult?.InnerData?.MapTo<LoginViewModel, LoginInfoModel>();

                        AppEvent.AppLogin?.Invoke(1, true, "");
                        this.Invoke(new Action(() =>
                        {
                            this.DialogResult = DialogResult.OK;
                        }));
                        return;
                    }
                    // 弱密码：不登录，提示重设密码
                    _toastDialog.ShowDialog(this, "您的密码过于简单，请重设后再登录", "确定", () => lblRetrievePassword_Click(this, EventArgs.Empty));
                }
                else
                {
                    // 绑定手机号
                    if (data.ServiceResult.ErrorCode == "9999" || (data.ServiceResult.InnerData != null && data.ServiceResult.InnerData.code == "9999"))
                    {
                        // Error code "9999", in either ErrorCode or InnerData.code, opens the
                        // bind-phone dialog with the unionid from the result. Only an OK result
                        // from that dialog completes the login.
                        this.Invoke(new Action(() =>
                        {
                            var unionid = data.ServiceResult.InnerData?.unionid;
                            FrmBindPhone fmb = new FrmBindPhone(_appClientType, _appName, _webAppName, unionid);
                            if (fmb.ShowDialog() == DialogResult.OK)
                            {
                                AppBaseConfig.Instance.LoginInfo = fmb.LoginModel?.MapTo<LoginViewModel, LoginInfoModel>();
                                AppEvent.AppLogin?.Invoke(1, true, "");
                                this.DialogResult = DialogResult.OK;
                            }
                        }));
                    }
                    // Runs after the synchronous Invoke returns, so the QR page is reloaded for
                    // every unsuccessful result, including after the bind dialog closes.
                    _qrBrowser?.Load(this._qrLoginUrl);
                    return;
                }
            }
            else
            {
                // Reached when deserialization gives null, Flag is false, or ServiceResult is
                // missing.
                _toastDialog.ShowDialog(this, "登录失败，请重试！", "确定");
            }
        }
        #endregion

        /// <summary>
        /// Nulling the field after Dispose makes repeated calls do nothing; exceptions during
        /// disposal are ignored.
        /// </summary>
        public void CloseWindow()
        {
            try
            {
                _qrBrowser?.Dispose();
                _qrBrowser = null;
            }
            catch (Exception)
            {
            }
        }


        private void lblChangeLoginType_Click(object sender, EventArgs e)
        {
            this.tabBox.SelectedIndex = 0;
        }

        private void picChangeLoginType_Click(object sender, EventArgs e)
        {
            this.tabBox.SelectedIndex = 1;
        }

        /// <summary>
        /// The components container holds timer1; the QR browser is not in it and is released
        /// through CloseWindow.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The table has five rows: one percent row, then 176, 45, 96 and 119 pixels. With a height
        /// of 588, that leaves 152 for panel1 in row 0. Panel3 with the inputs sits in row 1,
        /// panel4 with the message in row 2 and panel2 with the login button in row 3; row 4 stays
        /// empty as spacing. Colors, icon and title image set here are replaced by the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmLoginNoTab));
            this.panelMain = new LPanel();
            this.panel5 = new LPanel();
            this.lLabel5 = new LLabel();
            this.lblPrivacy = new LLabel();
            this.lblService = new LLabel();
            this.lLabel3 = new LLabel();
            this.tabBox = new LTabControl();
            this.tabPage1 = new TabPage();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.panel1 = new LPanel();
            this.picChangeLoginType = new PictureBox();
            this.btnVerification = new LButton();
            this.btnPassword = new LButton();
            this.btnSignUp = new LButton();
            this.panel2 = new LPanel();
            this.btnLogin = new LButton();
            this.panel3 = new LPanel();
            this.lblRetrievePassword = new LLabel();
            this.txtValidateCode = new LInputBox();
            this.btnGetValidateCode = new LButton();
            this.cbRememberPassword = new LCheckbox();
            this.txtPassword = new LInputBox();
            this.txtUserName = new LInputBox();
            this.panel4 = new LPanel();
            this.lblMessage = new LLabel();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.panelMain.SuspendLayout();
            this.panel5.SuspendLayout();
            this.tabBox.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picChangeLoginType)).BeginInit();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.BackColor = Color.White;
            this.panelMain.Controls.Add(this.panel5);
            this.panelMain.Controls.Add(this.tabBox);
            this.panelMain.Depth = 0;
            this.panelMain.Dock = DockStyle.Bottom;
            this.panelMain.Location = new Point(0, 110);
            this.panelMain.Margin = new Padding(0);
            this.panelMain.MouseState = MouseState.HOVER;
            this.panelMain.Name = "panelMain";
            this.panelMain.Padding = new Padding(1, 0, 2, 2);
            this.panelMain.Size = new Size(930, 590);
            this.panelMain.TabIndex = 0;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.lLabel5);
            this.panel5.Controls.Add(this.lblPrivacy);
            this.panel5.Controls.Add(this.lblService);
            this.panel5.Controls.Add(this.lLabel3);
            this.panel5.Depth = 0;
            this.panel5.Dock = DockStyle.Bottom;
            this.panel5.Location = new Point(1, 539);
            this.panel5.MouseState = MouseState.HOVER;
            this.panel5.Name = "panel5";
            this.panel5.Size = new Size(927, 49);
            this.panel5.TabIndex = 4;
            // 
            // lLabel5
            // 
            this.lLabel5.AutoSize = true;
            this.lLabel5.Depth = 0;
            this.lLabel5.Font = new Font("HarmonyOS Sans SC", 14F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.lLabel5.ForeColor = Color.FromArgb(48, 48, 48);
            this.lLabel5.ForeColorDisabled = Color.Empty;
            this.lLabel5.Location = new Point(504, 15);
            this.lLabel5.MouseState = MouseState.HOVER;
            this.lLabel5.Name = "lLabel5";
            this.lLabel5.Size = new Size(17, 21);
            this.lLabel5.TabIndex = 24;
            this.lLabel5.Text = "和";
            this.lLabel5.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lblPrivacy
            // 
            this.lblPrivacy.AutoSize = true;
            this.lblPrivacy.Depth = 0;
            this.lblPrivacy.Font = new Font("HarmonyOS Sans SC", 14F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.lblPrivacy.ForeColor = Color.FromArgb(255, 128, 128);
            this.lblPrivacy.ForeColorDisabled = Color.Empty;
            this.lblPrivacy.Location = new Point(527, 15);
            this.lblPrivacy.MouseState = MouseState.HOVER;
            this.lblPrivacy.Name = "lblPrivacy";
            this.lblPrivacy.Size = new Size(97, 21);
            this.lblPrivacy.TabIndex = 23;
            this.lblPrivacy.Text = "《隐私协议》";
            this.lblPrivacy.TextAlign = ContentAlignment.MiddleCenter;
            this.lblPrivacy.Click += new EventHandler(this.lblPrivacy_Click);
            // 
            // lblService
            // 
            this.lblService.AutoSize = true;
            this.lblService.Depth = 0;
            this.lblService.Font = new Font("HarmonyOS Sans SC", 14F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.lblService.ForeColor = Color.FromArgb(255, 128, 128);
            this.lblService.ForeColorDisabled = Color.Empty;
            this.lblService.Location = new Point(369, 15);
            this.lblService.MouseState = MouseState.HOVER;
            this.lblService.Name = "lblService";
            this.lblService.Size = new Size(129, 21);
            this.lblService.TabIndex = 22;
            this.lblService.Text = "《用户服务协议》";
            this.lblService.TextAlign = ContentAlignment.MiddleCenter;
            this.lblService.Click += new EventHandler(this.lblService_Click);
            // 
            // lLabel3
            // 
            this.lLabel3.AutoSize = true;
            this.lLabel3.Depth = 0;
            this.lLabel3.Font = new Font("HarmonyOS Sans SC", 14F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.lLabel3.ForeColor = Color.Black;
            this.lLabel3.ForeColorDisabled = Color.Empty;
            this.lLabel3.Location = new Point(240, 15);
            this.lLabel3.MouseState = MouseState.HOVER;
            this.lLabel3.Name = "lLabel3";
            this.lLabel3.Size = new Size(113, 21);
            this.lLabel3.TabIndex = 21;
            this.lLabel3.Text = "登录即代表同意";
            this.lLabel3.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // tabBox
            // 
            this.tabBox.Controls.Add(this.tabPage1);
            this.tabBox.Depth = 0;
            this.tabBox.Dock = DockStyle.Fill;
            this.tabBox.DrawMode = TabDrawMode.OwnerDrawFixed;
            this.tabBox.Font = new Font("宋体", 15.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.tabBox.HideTabs = true;
            this.tabBox.ItemSize = new Size(924, 40);
            this.tabBox.Location = new Point(1, 0);
            this.tabBox.MouseState = MouseState.HOVER;
            this.tabBox.Name = "tabBox";
            this.tabBox.Padding = new Point(0, 0);
            this.tabBox.SelectedIndex = 0;
            this.tabBox.SelectedUnderlineColor = SystemColors.ControlDark;
            this.tabBox.Size = new Size(927, 588);
            this.tabBox.SizeMode = TabSizeMode.Fixed;
            this.tabBox.TabHeight = 40;
            this.tabBox.TabHoverColor = Color.Gainsboro;
            this.tabBox.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = Color.White;
            this.tabPage1.Controls.Add(this.tableLayoutPanel1);
            this.tabPage1.Location = new Point(0, 0);
            this.tabPage1.Margin = new Padding(0);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new Size(927, 588);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "密码登录";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.panel3, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel4, 0, 2);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Margin = new Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 176F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 45F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 96F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 119F));
            this.tableLayoutPanel1.Size = new Size(927, 588);
            this.tableLayoutPanel1.TabIndex = 19;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.picChangeLoginType);
            this.panel1.Controls.Add(this.btnVerification);
            this.panel1.Controls.Add(this.btnPassword);
            this.panel1.Controls.Add(this.btnSignUp);
            this.panel1.Depth = 0;
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Margin = new Padding(0);
            this.panel1.MouseState = MouseState.HOVER;
            this.panel1.Name = "panel1";
            this.panel1.Padding = new Padding(0, 3, 0, 0);
            this.panel1.Size = new Size(927, 152);
            this.panel1.TabIndex = 0;
            // 
            // picChangeLoginType
            // 
            this.picChangeLoginType.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.picChangeLoginType.Location = new Point(853, 3);
            this.picChangeLoginType.Name = "picChangeLoginType";
            this.picChangeLoginType.Size = new Size(70, 70);
            this.picChangeLoginType.SizeMode = PictureBoxSizeMode.StretchImage;
            this.picChangeLoginType.TabIndex = 18;
            this.picChangeLoginType.TabStop = false;
            this.picChangeLoginType.Click += new EventHandler(this.picChangeLoginType_Click);
            // 
            // btnVerification
            // 
            this.btnVerification.AutoSize = false;
            this.btnVerification.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.btnVerification.BackColorDisabled = Color.Empty;
            this.btnVerification.BackColorFill = Color.FromArgb(255, 128, 128);
            this.btnVerification.BackColorFocused = Color.FromArgb(134, 206, 255);
            this.btnVerification.BackColorHover = Color.FromArgb(134, 206, 255);
            this.btnVerification.BorderColor = Color.FromArgb(134, 206, 255);
            this.btnVerification.Depth = 0;
            this.btnVerification.DrawShadows = false;
            this.btnVerification.FlatStyle = FlatStyle.Flat;
            this.btnVerification.Font = new Font("HarmonyOS Sans SC", 14F, FontStyle.Bold, GraphicsUnit.Pixel);
            this.btnVerification.FontType = fontType.Bold_14px;
            this.btnVerification.ForeColor = Color.White;
            this.btnVerification.ForeColorDisabled = Color.FromArgb(173, 178, 181);
            this.btnVerification.ForeColorHover = Color.White;
            this.btnVerification.Icon = null;
            this.btnVerification.Location = new Point(475, 63);
            this.btnVerification.Margin = new Padding(4, 6, 4, 6);
            this.btnVerification.MouseState = MouseState.HOVER;
            this.btnVerification.Name = "btnVerification";
            this.btnVerification.Radius = 12F;
            this.btnVerification.Size = new Size(166, 44);
            this.btnVerification.TabIndex = 17;
            this.btnVerification.Text = "验证码登录";
            this.btnVerification.Type = LButton.GalvivelButtonType.Contained;
            this.btnVerification.UseVisualStyleBackColor = true;
            this.btnVerification.Click += new EventHandler(this.btnVerification_Click);
            // 
            // btnPassword
            // 
            this.btnPassword.AutoSize = false;
            this.btnPassword.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.btnPassword.BackColorDisabled = Color.Empty;
            this.btnPassword.BackColorFill = Color.FromArgb(255, 128, 128);
            this.btnPassword.BackColorFocused = Color.FromArgb(134, 206, 255);
            this.btnPassword.BackColorHover = Color.FromArgb(134, 206, 255);
            this.btnPassword.BorderColor = Color.FromArgb(134, 206, 255);
            this.btnPassword.Depth = 0;
            this.btnPassword.DrawShadows = false;
            this.btnPassword.Enabled = false;
            this.btnPassword.FlatStyle = FlatStyle.Flat;
            this.btnPassword.Font = new Font("HarmonyOS Sans SC", 14F, FontStyle.Bold, GraphicsUnit.Pixel);
            this.btnPassword.FontType = fontType.Bold_14px;
            this.btnPassword.ForeColor = Color.White;
            this.btnPassword.ForeColorDisabled = Color.FromArgb(173, 178, 181);
            this.btnPassword.ForeColorHover = Color.White;
            this.btnPassword.Icon = null;
            this.btnPassword.Location = new Point(225, 63);
            this.btnPassword.Margin = new Padding(4, 6, 4, 6);
            this.btnPassword.MouseState = MouseState.HOVER;
            this.btnPassword.Name = "btnPassword";
            this.btnPassword.Radius = 12F;
            this.btnPassword.Size = new Size(166, 44);
            this.btnPassword.TabIndex = 6;
            this.btnPassword.Text = "密码登录";
            this.btnPassword.Type = LButton.GalvivelButtonType.Contained;
            this.btnPassword.UseVisualStyleBackColor = true;
            this.btnPassword.Click += new EventHandler(this.btnPassword_Click);
            // 
            // btnSignUp
            // 
            this.btnSignUp.AutoSize = false;
            this.btnSignUp.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.btnSignUp.BackColorDisabled = Color.Empty;
            this.btnSignUp.BackColorFill = Color.Transparent;
            this.btnSignUp.BackColorFocused = Color.Transparent;
            this.btnSignUp.BackColorHover = Color.Transparent;
            this.btnSignUp.BorderColor = Color.Empty;
            this.btnSignUp.Depth = 0;
            this.btnSignUp.DrawShadows = false;
            this.btnSignUp.Font = new Font("HarmonyOS Sans SC", 14F, FontStyle.Bold, GraphicsUnit.Pixel);
            this.btnSignUp.FontType = fontType.Bold_14px;
            this.btnSignUp.ForeColor = Color.FromArgb(255, 128, 128);
            this.btnSignUp.ForeColorDisabled = Color.Silver;
            this.btnSignUp.ForeColorHover = Color.FromArgb(157, 180, 206);
            this.btnSignUp.Icon = null;
            this.btnSignUp.Location = new Point(673, 67);
            this.btnSignUp.Margin = new Padding(4, 6, 4, 6);
            this.btnSignUp.MouseState = MouseState.HOVER;
            this.btnSignUp.Name = "btnSignUp";
            this.btnSignUp.Radius = 10F;
            this.btnSignUp.Size = new Size(88, 36);
            this.btnSignUp.TabIndex = 16;
            this.btnSignUp.Text = "注册";
            this.btnSignUp.Type = LButton.GalvivelButtonType.Text;
            this.btnSignUp.UseVisualStyleBackColor = true;
            this.btnSignUp.Click += new EventHandler(this.btnSignUp_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnLogin);
            this.panel2.Depth = 0;
            this.panel2.Dock = DockStyle.Fill;
            this.panel2.Location = new Point(3, 376);
            this.panel2.MouseState = MouseState.HOVER;
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(921, 90);
            this.panel2.TabIndex = 1;
            // 
            // btnLogin
            // 
            this.btnLogin.AutoSize = false;
            this.btnLogin.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.btnLogin.BackColorDisabled = Color.Empty;
            this.btnLogin.BackColorFill = Color.FromArgb(255, 128, 128);
            this.btnLogin.BackColorFocused = Color.FromArgb(134, 206, 255);
            this.btnLogin.BackColorHover = Color.FromArgb(134, 206, 255);
            this.btnLogin.BorderColor = Color.FromArgb(134, 206, 255);
            this.btnLogin.Depth = 0;
            this.btnLogin.DrawShadows = false;
            this.btnLogin.FlatStyle = FlatStyle.Flat;
            this.btnLogin.Font = new Font("HarmonyOS Sans SC", 14F, FontStyle.Bold, GraphicsUnit.Pixel);
            this.btnLogin.FontType = fontType.Bold_14px;
            this.btnLogin.ForeColor = Color.White;
            this.btnLogin.ForeColorDisabled = Color.FromArgb(173, 178, 181);
            this.btnLogin.ForeColorHover = Color.White;
            this.btnLogin.Icon = null;
            this.btnLogin.Location = new Point(321, 0);
            this.btnLogin.Margin = new Padding(4, 6, 4, 6);
            this.btnLogin.MouseState = MouseState.HOVER;
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Radius = 22F;
            this.btnLogin.Size = new Size(220, 44);
            this.btnLogin.TabIndex = 18;
            this.btnLogin.Text = "登录";
            this.btnLogin.Type = LButton.GalvivelButtonType.Contained;
            this.btnLogin.UseVisualStyleBackColor = true;
            this.btnLogin.Click += new EventHandler(this.btnLogin_Click);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.lblRetrievePassword);
            this.panel3.Controls.Add(this.txtValidateCode);
            this.panel3.Controls.Add(this.btnGetValidateCode);
            this.panel3.Controls.Add(this.cbRememberPassword);
            this.panel3.Controls.Add(this.txtPassword);
            this.panel3.Controls.Add(this.txtUserName);
            this.panel3.Depth = 0;
            this.panel3.Dock = DockStyle.Fill;
            this.panel3.Location = new Point(3, 155);
            this.panel3.MouseState = MouseState.HOVER;
            this.panel3.Name = "panel3";
            this.panel3.Size = new Size(921, 170);
            this.panel3.TabIndex = 2;
            // 
            // lblRetrievePassword
            // 
            this.lblRetrievePassword.AutoSize = true;
            this.lblRetrievePassword.Depth = 0;
            this.lblRetrievePassword.Font = new Font("HarmonyOS Sans SC", 14F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.lblRetrievePassword.ForeColor = Color.FromArgb(255, 128, 128);
            this.lblRetrievePassword.ForeColorDisabled = Color.Empty;
            this.lblRetrievePassword.Location = new Point(574, 144);
            this.lblRetrievePassword.MouseState = MouseState.HOVER;
            this.lblRetrievePassword.Name = "lblRetrievePassword";
            this.lblRetrievePassword.Size = new Size(81, 21);
            this.lblRetrievePassword.TabIndex = 20;
            this.lblRetrievePassword.Text = "忘记密码？";
            this.lblRetrievePassword.TextAlign = ContentAlignment.MiddleCenter;
            this.lblRetrievePassword.Click += new EventHandler(this.lblRetrievePassword_Click);
            // 
            // txtValidateCode
            // 
            this.txtValidateCode.AnimateReadOnly = false;
            this.txtValidateCode.BackgroundImageLayout = ImageLayout.None;
            this.txtValidateCode.BorderColor = Color.Gray;
            this.txtValidateCode.BorderType = TextBoxBorderType.All;
            this.txtValidateCode.BoxBackColor = Color.White;
            this.txtValidateCode.BoxBackColorDisabled = Color.Empty;
            this.txtValidateCode.CharacterCasing = CharacterCasing.Normal;
            this.txtValidateCode.Depth = 0;
            this.txtValidateCode.Font = new Font("Microsoft Sans Serif", 16F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.txtValidateCode.HideSelection = true;
            this.txtValidateCode.Hint = "请输入验证码";
            this.txtValidateCode.HintTextColor = Color.Silver;
            this.txtValidateCode.Location = new Point(177, 82);
            this.txtValidateCode.MaxLength = 6;
            this.txtValidateCode.MouseState = MouseState.OUT;
            this.txtValidateCode.Name = "txtValidateCode";
            this.txtValidateCode.PasswordChar = '\0';
            this.txtValidateCode.PrefixText = "验证码    ";
            this.txtValidateCode.PrefixTextColor = Color.FromArgb(48, 48, 48);
            this.txtValidateCode.PrefixTextColorDisabled = Color.Silver;
            this.txtValidateCode.ReadOnly = false;
            this.txtValidateCode.SelectedText = "";
            this.txtValidateCode.SelectionLength = 0;
            this.txtValidateCode.SelectionStart = 0;
            this.txtValidateCode.ShortcutsEnabled = true;
            this.txtValidateCode.Size = new Size(509, 48);
            this.txtValidateCode.TabIndex = 19;
            this.txtValidateCode.TabStop = false;
            this.txtValidateCode.TextAlign = HorizontalAlignment.Left;
            this.txtValidateCode.TextColor = Color.FromArgb(48, 48, 48);
            this.txtValidateCode.TextColorDisabled = Color.FromArgb(224, 224, 224);
            this.txtValidateCode.UseSystemPasswordChar = false;
            this.txtValidateCode.Visible = false;
            this.txtValidateCode.KeyDown += new KeyEventHandler(this.txtValidateCode_KeyDown);
            // 
            // btnGetValidateCode
            // 
            this.btnGetValidateCode.AutoSize = false;
            this.btnGetValidateCode.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.btnGetValidateCode.BackColorDisabled = Color.Empty;
            this.btnGetValidateCode.BackColorFill = Color.Transparent;
            this.btnGetValidateCode.BackColorFocused = Color.Transparent;
            this.btnGetValidateCode.BackColorHover = Color.Transparent;
            this.btnGetValidateCode.BorderColor = Color.Empty;
            this.btnGetValidateCode.Depth = 0;
            this.btnGetValidateCode.DrawShadows = false;
            this.btnGetValidateCode.Font = new Font("HarmonyOS Sans SC", 14F, FontStyle.Bold, GraphicsUnit.Pixel);
            this.btnGetValidateCode.FontType = fontType.Bold_14px;
            this.btnGetValidateCode.ForeColor = Color.FromArgb(48, 48, 48);
            this.btnGetValidateCode.ForeColorDisabled = Color.Silver;
            this.btnGetValidateCode.ForeColorHover = Color.FromArgb(157, 180, 206);
            this.btnGetValidateCode.Icon = null;
            this.btnGetValidateCode.Location = new Point(547, 25);
            this.btnGetValidateCode.Margin = new Padding(4, 6, 4, 6);
            this.btnGetValidateCode.MouseState = MouseState.HOVER;
            this.btnGetValidateCode.Name = "btnGetValidateCode";
            this.btnGetValidateCode.Radius = 10F;
            this.btnGetValidateCode.Size = new Size(139, 36);
            this.btnGetValidateCode.TabIndex = 18;
            this.btnGetValidateCode.Text = "发送验证码";
            this.btnGetValidateCode.Type = LButton.GalvivelButtonType.Text;
            this.btnGetValidateCode.UseVisualStyleBackColor = true;
            this.btnGetValidateCode.Visible = false;
            this.btnGetValidateCode.Click += new EventHandler(this.btnGetValidateCode_Click);
            // 
            // cbRememberPassword
            // 
            this.cbRememberPassword.AutoSize = true;
            this.cbRememberPassword.Depth = 0;
            this.cbRememberPassword.ForeColorDisabled = Color.Empty;
            this.cbRememberPassword.Location = new Point(246, 137);
            this.cbRememberPassword.Margin = new Padding(0);
            this.cbRememberPassword.MouseLocation = new Point(-1, -1);
            this.cbRememberPassword.MouseState = MouseState.HOVER;
            this.cbRememberPassword.Name = "cbRememberPassword";
            this.cbRememberPassword.ReadOnly = false;
            this.cbRememberPassword.Ripple = true;
            this.cbRememberPassword.Size = new Size(131, 37);
            this.cbRememberPassword.TabIndex = 17;
            this.cbRememberPassword.Text = "记住账号密码";
            this.cbRememberPassword.TextColor = Color.FromArgb(48, 48, 48);
            this.cbRememberPassword.TextColorDisabled = Color.Empty;
            this.cbRememberPassword.UseVisualStyleBackColor = true;
            // 
            // txtPassword
            // 
            this.txtPassword.AnimateReadOnly = false;
            this.txtPassword.BackgroundImageLayout = ImageLayout.None;
            this.txtPassword.BorderColor = Color.Gray;
            this.txtPassword.BorderType = TextBoxBorderType.All;
            this.txtPassword.BoxBackColor = Color.White;
            this.txtPassword.BoxBackColorDisabled = Color.Empty;
            this.txtPassword.CharacterCasing = CharacterCasing.Normal;
            this.txtPassword.Depth = 0;
            this.txtPassword.Font = new Font("Microsoft Sans Serif", 16F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.txtPassword.HideSelection = true;
            this.txtPassword.Hint = "请输入密码";
            this.txtPassword.HintTextColor = Color.Silver;
            this.txtPassword.Location = new Point(177, 82);
            this.txtPassword.MaxLength = 16;
            this.txtPassword.MouseState = MouseState.OUT;
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.PrefixText = "密    码    ";
            this.txtPassword.PrefixTextColor = Color.FromArgb(48, 48, 48);
            this.txtPassword.PrefixTextColorDisabled = Color.Silver;
            this.txtPassword.ReadOnly = false;
            this.txtPassword.SelectedText = "";
            this.txtPassword.SelectionLength = 0;
            this.txtPassword.SelectionStart = 0;
            this.txtPassword.ShortcutsEnabled = true;
            this.txtPassword.Size = new Size(509, 48);
            this.txtPassword.TabIndex = 16;
            this.txtPassword.TabStop = false;
            this.txtPassword.TextAlign = HorizontalAlignment.Left;
            this.txtPassword.TextColor = Color.FromArgb(48, 48, 48);
            this.txtPassword.TextColorDisabled = Color.FromArgb(224, 224, 224);
            this.txtPassword.UseSystemPasswordChar = false;
            this.txtPassword.KeyDown += new KeyEventHandler(this.txtPassword_KeyDown);
            // 
            // txtUserName
            // 
            this.txtUserName.AnimateReadOnly = false;
            this.txtUserName.BackgroundImageLayout = ImageLayout.None;
            this.txtUserName.BorderColor = Color.Gray;
            this.txtUserName.BorderType = TextBoxBorderType.All;
            this.txtUserName.BoxBackColor = Color.White;
            this.txtUserName.BoxBackColorDisabled = Color.Empty;
            this.txtUserName.CharacterCasing = CharacterCasing.Normal;
            this.txtUserName.Depth = 0;
            this.txtUserName.Font = new Font("Microsoft Sans Serif", 16F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.txtUserName.HideSelection = true;
            this.txtUserName.Hint = "请输入手机号";
            this.txtUserName.HintTextColor = Color.Silver;
            this.txtUserName.Location = new Point(177, 19);
            this.txtUserName.MaxLength = 11;
            this.txtUserName.MouseState = MouseState.OUT;
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.PasswordChar = '\0';
            this.txtUserName.PrefixText = "手机号    ";
            this.txtUserName.PrefixTextColor = Color.FromArgb(48, 48, 48);
            this.txtUserName.PrefixTextColorDisabled = Color.Silver;
            this.txtUserName.ReadOnly = false;
            this.txtUserName.SelectedText = "";
            this.txtUserName.SelectionLength = 0;
            this.txtUserName.SelectionStart = 0;
            this.txtUserName.ShortcutsEnabled = true;
            this.txtUserName.Size = new Size(509, 48);
            this.txtUserName.TabIndex = 15;
            this.txtUserName.TabStop = false;
            this.txtUserName.TextAlign = HorizontalAlignment.Left;
            this.txtUserName.TextColor = Color.FromArgb(48, 48, 48);
            this.txtUserName.TextColorDisabled = Color.FromArgb(224, 224, 224);
            this.txtUserName.UseSystemPasswordChar = false;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.lblMessage);
            this.panel4.Depth = 0;
            this.panel4.Dock = DockStyle.Fill;
            this.panel4.Location = new Point(3, 331);
            this.panel4.MouseState = MouseState.HOVER;
            this.panel4.Name = "panel4";
            this.panel4.Size = new Size(921, 39);
            this.panel4.TabIndex = 3;
            // 
            // lblMessage
            // 
            this.lblMessage.Depth = 0;
            this.lblMessage.Dock = DockStyle.Top;
            this.lblMessage.Font = new Font("HarmonyOS Sans SC", 14F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.lblMessage.ForeColor = Color.FromArgb(192, 0, 0);
            this.lblMessage.ForeColorDisabled = Color.Empty;
            this.lblMessage.Location = new Point(0, 0);
            this.lblMessage.MouseState = MouseState.HOVER;
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new Size(921, 21);
            this.lblMessage.TabIndex = 0;
            this.lblMessage.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            // 
            // FrmLoginNoTab
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(930, 700);
            this.Controls.Add(this.panelMain);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmLoginNoTab";
            this.RoundCorners = true;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.TitleBarBackgroundImage = ((Image)(resources.GetObject("$this.TitleBarBackgroundImage")));
            this.TitleBarHeight = 110;
            this.TitleColor = Color.DarkBlue;
            this.Load += new EventHandler(this.FrmLogin_Load);
            this.panelMain.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.tabBox.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picChangeLoginType)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
