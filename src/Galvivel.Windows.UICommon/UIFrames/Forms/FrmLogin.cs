/*
 * Runs a login dialog with three ways in: phone plus password, phone plus SMS code, and a QR-code
 * tab hosted in an embedded CefSharp browser. The constructor applies resource colours, takes over
 * the global EventHelper callbacks for human verification and QR login, and pre-fills saved
 * credentials; Load then builds the QR tab. Password and code logins both pass through DoLogin,
 * which validates input, calls CommonApi.SmsDoLogin, stores the result in AppBaseConfig, raises
 * AppEvent.AppLogin and sets DialogResult to OK. Sending a code goes from the button to the
 * verification box, then to DoSendSmsCode, and then to a one-second countdown on timer1. The
 * shared _loginType field decides which fields show, what is validated and which Enter key
 * submits.
 */
using Galvivel.Windows.Broker.Protocols;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.BaseModel.Enums;
using Galvivel.Windows.BaseModel.GalvivelWindows;
using Galvivel.Windows.CefBrowser;
using Galvivel.Windows.Common;
using Galvivel.Windows.Common.Helper;
using Galvivel.Windows.Models;
using Galvivel.Windows.Models.ApiModels.MiddlePlatform;
using Galvivel.Windows.Models.Event;
using Galvivel.Windows.Models.HttpInput;
using Galvivel.Windows.Models.HttpInput.Login;
using Galvivel.Windows.Service.Apis;
using Galvivel.Windows.Service.Database;
using Galvivel.Windows.SystemLog;
using Galvivel.Windows.UIControl;
using Galvivel.Windows.UICommon.Resources;
using Galvivel.Windows.UICommon.UIFrames.Common;
using Galvivel.Windows.UICommon.UIFrames.UserControls;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Galvivel.Windows.AppBusiness.General;
using Galvivel.Windows.AppBusiness.Protocol;

namespace Galvivel.Windows.UICommon.UIFrames.Forms

{
    public partial class FrmLogin : LForm, IWindowUseBrower
    {
        /// <summary>
        /// Built over this form in the constructor; ShowMessage and both verification-result paths
        /// run their control updates through its Invoke.
        /// </summary>
        Dispatcher _dispatcher;
        /// <summary>
        /// Resend countdown in seconds, reset to 60 when a code is sent and when the countdown
        /// ends; the button shows 60 down to 0, so a cycle takes 61 ticks.
        /// </summary>
        int _seconds = 60;

        /// <summary>
        /// Starts at 1 to match the designer state, where btnPassword is disabled and the code
        /// controls are hidden; DoLogin sends it to the server unchanged.
        /// </summary>
        int _loginType = 1;
        //1密码登录  2验证码登录
        AppClientType _appClientType;
        string _appName;
        string _webAppName;

        /// <summary>
        /// Created in LoadQrLoginPage; disposed and set to null by CloseWindow.
        /// </summary>
        ChromiumWebBrowser _qrBrowser;
        MaskDialog _maskDialog;
        ToastDialog _toastDialog;
        /// <summary>
        /// One instance reused for every send-code click, shown inside _maskDialog by
        /// ShowVerifyHumanBox.
        /// </summary>
        FrmVerifyBox verifybox;


        /// <summary>
        /// showSignUp and showRetrievePassowrd only hide the matching link controls. Because the
        /// EventHelper callbacks are assigned with = rather than +=, the most recently built login
        /// form replaces any earlier handler.
        /// </summary>
        public FrmLogin(AppClientType clientType, string appName, string webAppName, bool showSignUp = true, bool showRetrievePassowrd = true)
        {
            // Must run first: every later line reads or restyles controls that InitializeComponent
            // creates.
            InitializeComponent();
            _dispatcher = new Dispatcher(this);
            _appClientType = clientType;
            _appName = appName;
            this._webAppName = webAppName;

            _maskDialog = new MaskDialog();
            _toastDialog = new ToastDialog();

            this.btnSignUp.Visible = showSignUp;
            this.lblRetrievePassword.Visible = showRetrievePassowrd;
            this.lLabel1.Visible = showRetrievePassowrd;

            // Replaces the icon and title image that InitializeComponent loaded from the form
            // resources, so it has to stay after that call.
            Icon = ResourceHelper.GetIcon("logo");
            TitleBarBackgroundImage = ResourceHelper.GetImage("img-login-header");

            // Fill, hover and disabled colours shared by the three contained buttons below.
            var buttonBackgroundColor = ResourceHelper.GetColor("color-button-background");
            var buttonBackgroundColor2 = ResourceHelper.GetColor("color-button-hover");
            var buttonBackgroundColor3 = ResourceHelper.GetColor("color-button-disabled");

            var labelTextColor = ResourceHelper.GetColor("color-label");
            var linkButtonTextColor = ResourceHelper.GetColor("color-linkbutton");
            var color_form_border = ResourceHelper.GetColor("color-form-border");

            BorderColor = color_form_border;

            this.btnPassword.BackColorFill = buttonBackgroundColor;
            this.btnPassword.BackColorFocused = buttonBackgroundColor;
            this.btnPassword.BackColorHover = buttonBackgroundColor2;
            this.btnPassword.BorderColor = buttonBackgroundColor;
            // Setting disabled text to the normal text colour keeps the disabled mode button
            // readable; the disabled mode button marks the active mode, and only its background
            // changes.
            this.btnPassword.ForeColorDisabled = this.btnPassword.ForeColor;
            this.btnPassword.BackColorDisabled = buttonBackgroundColor3;

            this.btnVerification.BackColorFill = buttonBackgroundColor;
            this.btnVerification.BackColorFocused = buttonBackgroundColor;
            this.btnVerification.BackColorHover = buttonBackgroundColor2;
            this.btnVerification.BorderColor = buttonBackgroundColor;
            this.btnVerification.ForeColorDisabled = this.btnVerification.ForeColor;
            this.btnVerification.BackColorDisabled = buttonBackgroundColor3;

            this.btnLogin.BackColorFill = buttonBackgroundColor;
            this.btnLogin.BackColorFocused = buttonBackgroundColor;
            this.btnLogin.BackColorHover = buttonBackgroundColor2;
            this.btnLogin.BorderColor = buttonBackgroundColor;
            this.btnLogin.ForeColorDisabled = this.btnLogin.ForeColor;
            this.btnLogin.BackColorDisabled = buttonBackgroundColor3;

            this.btnSignUp.ForeColor = linkButtonTextColor;
            this.lblRetrievePassword.ForeColor = linkButtonTextColor;
            this.lblService.ForeColor = linkButtonTextColor;
            this.lblPrivacy.ForeColor = linkButtonTextColor;
            this.cbRememberPassword.ForeColor = linkButtonTextColor;
            this.btnGetValidateCode.ForeColor = labelTextColor;
            this.txtUserName.PrefixTextColor = labelTextColor;
            this.txtPassword.PrefixTextColor = labelTextColor;
            this.txtValidateCode.PrefixTextColor = labelTextColor;
            this.cbRememberPassword.TextColor = labelTextColor;
            this.lLabel1.ForeColor = labelTextColor;
            this.lLabel3.ForeColor = labelTextColor;
            this.lLabel5.ForeColor = labelTextColor;


            // A verification result can arrive by this global callback, filtered on "login", or by
            // the verifybox result callback below; either way a code of "0" sends the SMS and the
            // mask is closed.
            EventHelper.NoticeVerifyHumanResult = DoNoticeVerifyHumanResult;
            verifybox = new FrmVerifyBox(VerifyBoxFromType.Login, _webAppName, result =>
            {
                // The callback is ignored once this form is disposed, because the verify box
                // outlives a closed login form.
                if (result != null && !this.IsDisposed)
                {
                    this._dispatcher.Invoke(new Action(() =>
                    {
                        if (result.code == "0")
                        {
                            this.DoSendSmsCode(result.token);
                        }
                        _maskDialog?.Close();
                    }));

                }
            });


            //获取记录着的登录信息
            var loginInfo = DbService.GetInstance().QueryLoginUser();
            // A stored row pre-fills both fields and ticks the remember box; the password field is
            // filled even though it only shows in password mode.
            if (loginInfo != null)
            {
                this.txtUserName.Text = loginInfo.userName;
                this.txtPassword.Text = loginInfo.password;
                this.cbRememberPassword.Checked = true;
            }


            EventHelper.QrLogin = this.DoQrLogin;
        }
        /// <summary>
        /// Handle is valid by Load, which the screen-info call needs; the QR tab is added before
        /// the panel is resized.
        /// </summary>
        private void FrmLogin_Load(object sender, EventArgs e)
        {
            this.BringToFront();

            LoginBusiness.InintScreenInfoOnLaunch(Handle);
            LoginBusiness.CopyUpdateProgramFiles();
            LoadQrLoginPage();
            ChangeWindowSize();

        }

        private void ChangeWindowSize()
        {
            // panelMain is docked to the bottom under the title bar. With a height of 700 and a
            // 110 px title bar this gives 590, the designer minimum.
            panelMain.Height = Height - base.TitleBarHeight;

        }
        #region 登录事件处理部分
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
        /// txtPassword and txtValidateCode sit at the same spot in panel3, so exactly one of them
        /// is visible. The disabled mode button marks the active mode, and the other button stays
        /// clickable for switching.
        /// </summary>
        private void ChangeLoginType()
        {
            txtUserName.Visible = false;
            if (_loginType == 1)
            {
                cbRememberPassword.Visible = true;
                txtPassword.Visible = true;
                txtValidateCode.Visible = false;
                btnGetValidateCode.Visible = false;
                btnPassword.Enabled = false;
                btnVerification.Enabled = true;


            }
            else
            {
                cbRememberPassword.Visible = false;
                txtPassword.Visible = false;
                txtValidateCode.Visible = true;
                btnGetValidateCode.Visible = true;
                btnPassword.Enabled = true;
                btnVerification.Enabled = false;
            }
            txtUserName.Visible = true;
        }


        #endregion

        private void btnLogin_Click(object sender, EventArgs e)
        {
            DoLogin();
        }
        /// <summary>
        /// Clearing the message is done by passing an empty string, which still leaves the label
        /// visible.
        /// </summary>
        private void ShowMessage(string text)
        {
            _dispatcher.Invoke(new Action(() =>
            {
                lblMessage.Text = text;
                lblMessage.Visible = true;
            }));
        }
        /// <summary>
        /// Checks run in order: phone present, phone matches ^\d{11}$, then the password or the
        /// code depending on the mode. For example, "1380013800" has 10 digits and fails, and so
        /// does a number with a leading "+". Both pwd and validateCode are sent whatever the mode;
        /// _loginType tells the server which one applies. The API call is made synchronously from
        /// this handler.
        /// </summary>
        private void DoLogin()
        {
            ShowMessage("");
            var userName = this.txtUserName.Text.Trim();
            var pwd = this.txtPassword.Text.Trim();
            var validateCode = this.txtValidateCode.Text.Trim();
            bool isRemeber = this.cbRememberPassword.Checked;

            if (string.IsNullOrEmpty(userName))
            {
                _toastDialog.ShowDialog(this, "请输入手机号", "确定");
                return;
            }

            var regex = new Regex("^\\d{11}$");
            if (!regex.IsMatch(userName))
            {
                _toastDialog.ShowDialog(this, "手机号输入有误", "确定");
                return;
            }

            if (_loginType == 1)
            {
                if (string.IsNullOrEmpty(pwd))
                {
                    _toastDialog.ShowDialog(this, "请输入密码", "确定");


                    return;
                }
            }
            else
            {
                if (string.IsNullOrEmpty(validateCode))
                {
                    _toastDialog.ShowDialog(this, "请输入验证码", "确定");

                    return;
                }
            }
            ShowMessage("登录中，请稍后...");

            var httpresult = CommonApi.SmsDoLogin(AppBaseConfig.Instance.ClientType, userName, pwd, validateCode, _loginType);

            // A null result means no usable reply and gets a generic retry message; a failed
            // result shows the server's own message in lblMessage.
            if (httpresult == null)
            {
                ShowMessage("登录出错,请稍后重试...");
                return;
            }


            if (httpresult != null && !httpresult.Success)
            {
                ShowMessage(httpresult.Message);
                return;
            }

            ShowMessage("");

            if (httpresult.InnerData?.isWeakPassword == "1")
            {
                this.Invoke((MethodInvoker)(() =>
                {
                }));
                return;
            }


            // Credentials are saved only after a successful password login, since code mode has no
            // password to keep; the remember flag is passed along.
            if (_loginType == 1)
            {
                DbService.GetInstance().SaveUserLogin(userName, pwd, isRemeber);
            }

            //将登录信息存入系统中
            AppBaseConfig.Instance.LoginInfo = httpresult.InnerData?.MapTo<LoginViewModel, LoginInfoModel>();
            AppEvent.AppLogin?.Invoke(1, true,"");
            // Setting DialogResult on a form shown with ShowDialog closes it and returns OK to the
            // caller.
            DialogResult = DialogResult.OK;
        }

        private void btnSignUp_Click(object sender, EventArgs e)
        {
            // The register dialog's result is not read; the login form stays open afterwards.
            FrmRegister frmRegister = new FrmRegister(_appClientType, _appName, _webAppName);
            frmRegister.ShowDialog();
        }

        private void lblRetrievePassword_Click(object sender, EventArgs e)
        {
            FrmRetrievePassword frmRetrievePassword = new FrmRetrievePassword(_appClientType, _appName, _webAppName);
            frmRetrievePassword.ShowDialog();
        }

        private void lblService_Click(object sender, EventArgs e)
        {

            // 1 is passed from the service-agreement label and 2 from the privacy label.
            LoginBusiness.OpenServiceInBorwser(AppBaseConfig.Instance.ClientType, 1);
        }

        private void lblPrivacy_Click(object sender, EventArgs e)
        {
            LoginBusiness.OpenServiceInBorwser(AppBaseConfig.Instance.ClientType, 2);
        }

        private void txtValidateCode_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter only submits from the field that belongs to the active mode.
            if (e.KeyCode == Keys.Enter && this._loginType == 2)
            {
                DoLogin();
            }
        }

        private void txtPassword_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && this._loginType == 1)
            {
                DoLogin();
            }
        }

        /// <summary>
        /// Repeats DoLogin's phone checks before opening the verification box; any exception is
        /// only written to Trace.
        /// </summary>
        private void btnGetValidateCode_Click(object sender, EventArgs e)
        {
            try
            {
                lblMessage.Text = "";
                if (string.IsNullOrEmpty(txtUserName.Text.Trim()))
                {
                    _toastDialog.ShowDialog(this, "请输入手机号", "确定");
                    return;
                }

                var regex = new Regex("^\\d{11}$");
                if (!regex.IsMatch(txtUserName.Text.Trim()))
                {
                    _toastDialog.ShowDialog(this, "手机号输入有误", "确定");
                    return;
                }

                ShowVerifyHumanBox();
                txtValidateCode.Focus();
            }
            catch (Exception ex)
            {

                Trace.WriteLine(ex.Message);
            }
        }

        private void ShowVerifyHumanBox()
        {
            // Shows the reused verify box inside a 330 by 290 mask.
            _maskDialog?.ShowDialog(this, verifybox, 330, 290);
        }
        /// <summary>
        /// The form argument lets this form ignore results meant for other forms that share the
        /// same global callback; exceptions are discarded.
        /// </summary>
        private void DoNoticeVerifyHumanResult(string form, string code, string token)
        {
            try
            {

                _dispatcher.Invoke(new Action(() =>
                {
                    if (form == "login")
                    {
                        if (code == "0")
                        {
                            this.DoSendSmsCode(token);
                        }
                        _maskDialog?.Close();

                    }

                }));
            }
            catch (Exception)
            {

            }
        }

        private void DoSendSmsCode(string token)
        {
            // The button is disabled before the request so it cannot be clicked twice. On success
            // timer1 re-enables it when the countdown ends; on failure it is re-enabled at once.
            this.btnGetValidateCode.Enabled = false;

            //验证成功，点击获取验证码按钮
            this.txtValidateCode.Select();
            var httpResult = CommonApi.GetLoginValidateCode(this.txtUserName.Text.Trim(), token);
            if (httpResult != null && httpResult.Success)
            {
                _seconds = 60;
                timer1.Start();

                this.txtValidateCode.Focus();
            }
            else
            {

                string error = httpResult == null ? "获取验证码出错" : httpResult.Message;
                _toastDialog.ShowDialog(this, error, "确定");

                this.btnGetValidateCode.Enabled = true;
            }
        }


        /// <summary>
        /// Runs each 1000 ms tick. The text is shown before the decrement, so after "0" is shown
        /// _seconds becomes -1, which restores the text, stops the timer and re-enables the button.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            this.btnGetValidateCode.Text = string.Format("{0} 秒后重新获取", _seconds);
            _seconds--;
            if (_seconds < 0)
            {
                _seconds = 60;
                this.btnGetValidateCode.Text = "重新获取";

                timer1.Stop();

                this.btnGetValidateCode.Enabled = true;
            }
        }

        #region 二维码登录
        /// <summary>
        /// Uses the login_url of the list entry whose code is "galvivel"; if the list is null or
        /// has no such entry, url stays empty.
        /// </summary>
        void LoadQrLoginPage()
        {
            var list = CommonApi.GetQrCodeLoginUrl(_webAppName);

            string url = "";
            var element = list?.Find(e => e.code == "galvivel");
            if (element != null)
            {
                url = element.login_url;
            }


            _qrBrowser = new ChromiumWebBrowser(url, isDevelopMode: AppBaseConfig.Instance.IsDevelopMode);

            _qrBrowser.SetDefaultErrorPage();
            // No cache path and no persisted session cookies, so the QR page keeps no session
            // across runs.
            _qrBrowser.RequestContext = new CefSharp.RequestContext(new CefSharp.RequestContextSettings { CachePath = null, PersistSessionCookies = false });
            var galvivelJsApi = new GalvivelJsApi(_qrBrowser, this);
            _qrBrowser.JavascriptObjectRepository.Settings.LegacyBindingEnabled = true;
            // The page can call GalvivelJsApi, which is built over this form and the browser,
            // asynchronously.
            _qrBrowser.JavascriptObjectRepository.Register("GalvivelJsApi", galvivelJsApi, isAsync: true, options: CefSharp.BindingOptions.DefaultBinder);

            _qrBrowser.Dock = DockStyle.Fill;
            _qrBrowser.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            _qrBrowser.Location = new System.Drawing.Point(0, 0);
            _qrBrowser.Margin = new Padding(0);

            var tp = new TabPage();
            tp.Text = "二维码登录";
            var scale = AppBaseConfig.Instance.DeviceInfo.ScalingFactor;
            tp.Controls.Add(_qrBrowser);

            // Added after the designer's password tab, so the QR login tab becomes the second tab.
            tabBox.TabPages.Add(tp);
        }

        /// <summary>
        /// A JSON round trip converts ApiResult&lt;LoginInfoModel&gt; into
        /// ApiResult&lt;LoginViewModel&gt;. The login succeeds only when Flag is set, ServiceResult
        /// succeeds and isWeakPassword is not "1". An error code of "9999", on the result or inside
        /// InnerData, opens the bind-phone dialog with the returned unionid. Every other outcome
        /// ends in the failure toast, and all form changes go through Invoke.
        /// </summary>
        void DoQrLogin(ApiResult<LoginInfoModel> input)
        {
            string json = input.SerializeObject();
            var data = json.DeserializeJsonToObject<ApiResult<LoginViewModel>>();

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
                            DialogResult = DialogResult.OK;
                        }));

                        return;
                    }

                }
                else if (data.ServiceResult.ErrorCode == "9999" || (data.ServiceResult.InnerData != null && data.ServiceResult.InnerData.code == "9999"))
                {
                    this.Invoke(new Action(() =>
                    {
                        var unionid = data.ServiceResult.InnerData?.unionid;
                        FrmBindPhone frmBindPhone = new FrmBindPhone(this._appClientType, this._appName, this._webAppName, unionid);
                        // Logs in with the bind dialog's model only when that dialog returns OK;
                        // otherwise the login form stays open with no toast.
                        if (frmBindPhone.ShowDialog() == DialogResult.OK)
                        {

                            AppBaseConfig.Instance.LoginInfo = frmBindPhone.LoginModel?.MapTo<LoginViewModel, LoginInfoModel>();
                            AppEvent.AppLogin?.Invoke(1, true, "");
                            DialogResult = DialogResult.OK;
                        }

                    }));
                    return;
                }
            }


            this.Invoke(new Action(() =>
            {
                _toastDialog.ShowDialog(this, "登录失败，请重试！", "确定");

            }));



        }


        /// <summary>
        /// Disposes the QR browser, swallowing any exception, and sets the field to null so a
        /// second call does nothing.
        /// </summary>
        public void CloseWindow()
        {
            try
            {
                this._qrBrowser?.Dispose();
                _qrBrowser = null;
            }
            catch (Exception)
            {
            }
        }

        #endregion

    }
}
