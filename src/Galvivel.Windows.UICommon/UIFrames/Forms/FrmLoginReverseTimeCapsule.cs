/*
 * Signs a user in by one of three routes: phone number and password, phone number and SMS code, or
 * a QR page shown in an embedded Chromium browser. The password and code routes go through
 * DoLogin, which checks the 11-digit phone number, calls CommonApi.SmsDoLogin with _loginType,
 * stores the mapped result in AppBaseConfig.Instance.LoginInfo, raises AppEvent.AppLogin and sets
 * DialogResult to OK. Before an SMS code is sent, the user must pass the human-verification box.
 * Its result arrives through the FrmVerifyBox callback or EventHelper.NoticeVerifyHumanResult, and
 * both lead to DoSendSmsCode and the 60-second timer1 countdown. QR results come in through
 * EventHelper.QrLogin and are handled by DoQrLogin. The window has no border and rounded corners,
 * paints its own close cross and is moved by dragging with the mouse.
 */
namespace Galvivel.Windows.UICommon.UIFrames.Forms
{
    using CefSharp;
    using Galvivel.Windows.AppBusiness.General;
    using Galvivel.Windows.AppBusiness.Protocol;
    using Galvivel.Windows.BaseModel;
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
    using Galvivel.Windows.UICommon.UIFrames.Controls;
    using Galvivel.Windows.UIControl;
    using Galvivel.Windows.UIControl.Common;
    using Galvivel.Windows.UIControl.Controls;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    /// <summary>
    /// Each successful login path ends by setting DialogResult to OK, which closes the form when it
    /// is shown modally.
    /// </summary>
    public class FrmLoginReverseTimeCapsule : Form, BaseModel.GalvivelWindows.IWindowUseBrower
    {
        /// <summary>
        /// Client-area hit box for the painted close cross, 30×30 px, placed 40 px from the right
        /// edge and 10 px from the top. With the 960 px client width it spans x 920–950 and y
        /// 10–40. OnPaint draws the cross in it, OnMouseClick tests clicks against it and OnResize
        /// rebuilds it.
        /// </summary>
        private Rectangle _closeButtonRect;

        private LPanel lPanel1;
        private Common.Dispatcher _dispatcher;

        /// <summary>
        /// Countdown value shown on btnGetValidateCode. It is set back to 60 when an SMS is sent
        /// and again when the countdown runs out.
        /// </summary>
        private int _seconds = 60;
        private AppClientType _appClientType;
        private string _appName;
        private string _webAppName;

        private ChromiumWebBrowser _qrBrowser;
        private MaskDialog _maskDialog;
        private ToastDialog _toastDialog;

        /// <summary>
        /// Built once in the constructor and shown again inside _maskDialog each time a code is
        /// requested, so its result callback stays the same for the life of the form.
        /// </summary>
        private FrmVerifyBox verifybox;

        /// <summary>
        /// The stored value is the negated cursor offset inside the form, so MouseMove can add it
        /// to the screen cursor position.
        /// </summary>
        private Point _mouseOff;				//鼠标移动位置变量
        private bool _leftFlag;					//标签是否为左键 
        private LLabel lblHelp;
        private LButton btnPasswordLogin;
        private LButton btnValidateCodeLogin;
        private LButton btnQrCodeLogin;
        private LPanel lPanelQrcodeContainer;
        private LPanel lpanelInputContainer;
        private System.ComponentModel.IContainer components;
        private LLabel lblMessage;
        private LTransparentPanel lTransparentPanel1;
        private LButton btnLogin;
        private LLabel lblPrivacy;
        private LLabel lblService;
        private LLabel lLabel5;
        private CheckBox cbRememberPassword;
        private LinkLabel lblRetrievePassword;
        private LLabel lLabel3;
        private System.Windows.Forms.Timer timer1;
        /// <summary>
        /// 1 selects password login and 2 selects SMS-code login. The value is passed to SmsDoLogin
        /// and decides which field DoLogin requires and whether credentials are saved. Switching to
        /// the QR tab leaves it unchanged.
        /// </summary>
        private int _loginType = 1;
        private LTransparentTextbox txtUserName;
        private Label label1;
        private Label lblPassword;
        private LTransparentTextbox txtPassword;
        private LTransparentTextbox txtValidateCode;
        private Label btnGetValidateCode;
        private Label lblRegisterTip;

        public FrmLoginReverseTimeCapsule(AppClientType clientType, string appName, string webAppName)
        {
            this.InitializeComponent();
            // Double buffering and user painting keep the self-drawn cross and the background
            // image from flickering. ResizeRedraw repaints the whole form on resize.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.UpdateStyles();
            // This has to run after InitializeComponent, because it reads the ClientSize set
            // there.
            _closeButtonRect = new Rectangle(this.ClientSize.Width - 40, 10, 30, 30);
            // Clips the window to a rectangle with 20 px corner rounding. The region is built once
            // from the current Width and Height, and OnResize does not rebuild it.
            this.Region = Region.FromHrgn(WinApi.CreateRoundRectRgn(0, 0, Width, Height, 20, 20));
            // Highlights the password tab so the buttons match the starting _loginType of 1.
            this.UpdateBtnStyle("btnPasswordLogin");
            this.UpdateControlStatus();
            // Bound to this form and used to run UI updates through Invoke.
            _dispatcher = new Common.Dispatcher(this);
            _appClientType = clientType;
            _appName = appName;
            _webAppName = webAppName;

            _maskDialog = new MaskDialog();
            _toastDialog = new ToastDialog();
            // Plain assignment replaces any handler already on this static hook, so only the most
            // recently built login form receives verification results.
            EventHelper.NoticeVerifyHumanResult = this.DoNoticeVerifyHumanResult;
            // Ignores a null result and does nothing once the form is disposed. A code of "0"
            // sends the SMS with the returned token. The mask is closed whatever the code is.
            verifybox = new FrmVerifyBox(VerifyBoxFromType.Login, _webAppName, result =>
            {
                if (result != null && !IsDisposed)
                {
                    _dispatcher.Invoke(() =>
                    {
                        if (result.code == "0")
                        {
                            DoSendSmsCode(result.token);
                        }

                        _maskDialog?.Close();
                    });
                }
            });
            // Pre-fills the remembered phone number and password and ticks the box, so the next
            // password login saves again with remember set.
            LoginInput loginCache = DbService.GetInstance().QueryLoginUser();
            if (loginCache != null)
            {
                txtUserName.Text = loginCache.userName;
                this.txtPassword.Text = loginCache.password;
                cbRememberPassword.Checked = true;
            }

            // Like the verification hook, this assignment replaces any earlier QR handler.
            EventHelper.QrLogin = this.DoQrLogin;
        }

        /// <summary>
        /// Screen info is set up from the window handle first. Update files are copied next. Then
        /// the QR browser is built into lPanelQrcodeContainer, which has to exist already.
        /// </summary>
        private void FrmLoginReverseTimeCapsule_Load(object sender, EventArgs e)
        {
            this.BringToFront();
            LoginBusiness.InintScreenInfoOnLaunch(this.Handle);
            LoginBusiness.CopyUpdateProgramFiles();
            this.LoadQrLoginPage();
            this.ChangeWindowSize();
        }

        private void ChangeWindowSize()
        {
        }

        private void UpdateControlStatus()
        {
        }

        /// <summary>
        /// A press at (100, 50) inside the form stores (-100, -50). Only the left button starts a
        /// drag.
        /// </summary>
        private void FrmCloudChamberlainLogin_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                //表示我点击的是左键 记录那时左键位置
                _mouseOff = new Point(-e.X, -e.Y);
                _leftFlag = true;
            }
        }

        /// <summary>
        /// Ends the drag so that later mouse moves no longer move the window.
        /// </summary>
        private void FrmCloudChamberlainLogin_MouseUp(object sender, MouseEventArgs e)
        {
            if (_leftFlag)
            {
                _leftFlag = false;
            }
        }

        /// <summary>
        /// With the stored offset (-100, -50) and the cursor at screen (600, 400), Location becomes
        /// (500, 350), which keeps the grabbed point under the cursor.
        /// </summary>
        private void FrmCloudChamberlainLogin_MouseMove(object sender, MouseEventArgs e)
        {
            if (_leftFlag)
            {
                Point mouseset = Control.MousePosition;
                mouseset.Offset(_mouseOff.X, _mouseOff.Y);  //设置移动后的位置Location
                Location = mouseset;
            }
        }

        /// <summary>
        /// Draws the two diagonals inset by 8 px. For a 960 px width they run from (928, 18) to
        /// (942, 32) and from (928, 32) to (942, 18).
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;

            using (Pen pen = new Pen(Color.FromArgb(77, 77, 77), 2))
            {
                g.DrawLine(pen, _closeButtonRect.Left + 8, _closeButtonRect.Top + 8, _closeButtonRect.Right - 8, _closeButtonRect.Bottom - 8);
                g.DrawLine(pen, _closeButtonRect.Left + 8, _closeButtonRect.Bottom - 8, _closeButtonRect.Right - 8, _closeButtonRect.Top + 8);
            }
        }

        /// <summary>
        /// This fires only for clicks on the form's own surface. Clicks on child controls are not
        /// routed here.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (_closeButtonRect.Contains(e.Location))
            {
                this.Close();
            }
        }

        /// <summary>
        /// Keeps the close hit box pinned to the top-right corner after a size change.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            _closeButtonRect = new Rectangle(this.ClientSize.Width - 40, 10, 30, 30);
            Invalidate(); // 触发重绘
        }


        /// <summary>
        /// Checks that the phone number is present and exactly 11 digits before showing the
        /// verification box. The SMS itself is sent only after verification succeeds.
        /// </summary>
        private void btnGetValidateCode_Click(object sender, System.EventArgs e)
        {
            try
            {
                lblMessage.Text = "";
                if (string.IsNullOrEmpty(this.txtUserName.Text.Trim()))
                {
                    this._toastDialog.ShowDialog(this, "请输入手机号", "确定", null, "", null);
                    return;
                }

                // "12345678901" passes. A 10- or 12-digit entry, or one containing letters, is
                // rejected.
                Regex r = new Regex(@"^\d{11}$");
                if (!r.IsMatch(this.txtUserName.Text.Trim()))
                {
                    this._toastDialog.ShowDialog(this, "手机号输入有误", "确定", null, "", null);
                    return;
                }

                ShowVerifyHumanBox();

                this.txtValidateCode.Focus();
            }
            catch (Exception ex)
            {
                // Errors are only written to the trace output, and the user sees no message.
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        private void ShowVerifyHumanBox()
        {
            // Shows the reused verification box at 330×290 inside the mask.
            _maskDialog?.ShowDialog(this, verifybox, 330, 290);
        }

        /// <summary>
        /// Acts only when form is "login", so results meant for other screens are ignored. Work
        /// runs through the dispatcher, and any exception is swallowed.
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
        /// Disables the send label first so it cannot be clicked again during the request or the
        /// countdown. The API call runs synchronously on the calling thread.
        /// </summary>
        private void DoSendSmsCode(string token)
        {
            this.btnGetValidateCode.Enabled = false;
            txtValidateCode.Select();
            WebApiResult<object> result = CommonApi.GetLoginValidateCode(this.txtUserName.Text.Trim(), token);
            // On success, the countdown starts from 60. On failure, the server message (or a
            // fallback when no result came back) is shown and the label is enabled again.
            if (result != null && result.Success)
            {
                this._seconds = 60;
                timer1.Start();
                this.txtValidateCode.Focus();
            }
            else
            {
                var msg = result == null ? "获取验证码出错" : result.Message;
                this._toastDialog.ShowDialog(this, msg, "确定", null, "", null);
                this.btnGetValidateCode.Enabled = true;
            }
        }

        /// <summary>
        /// timer1 ticks every 1000 ms. The text shows the value before it is decremented: the first
        /// tick shows 60, and the tick that shows 0 takes _seconds to -1, which resets the label.
        /// The full countdown is 61 ticks.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            this.btnGetValidateCode.Text = $"{this._seconds} 秒后重新获取";
            this._seconds--;
            if (this._seconds < 0)
            {
                this._seconds = 60;
                this.btnGetValidateCode.Text = "重新获取";
                timer1.Stop();
                this.btnGetValidateCode.Enabled = true;
            }
        }

        /// <summary>
        /// Asks for the QR login URLs for _webAppName and picks the entry whose code is "galvivel".
        /// If the call returns null or has no such entry, the browser is created with an empty
        /// address.
        /// </summary>
        private void LoadQrLoginPage()
        {
            QrCodeLoginUrlViewModel qrLogin = CommonApi.GetQrCodeLoginUrl(_webAppName)?.Find(e => e.code == "galvivel");
            string url = "";
            if (qrLogin != null)
            {
                url = qrLogin.login_url;
            }

            this._qrBrowser = new ChromiumWebBrowser(url, (IRequestContext)null, AppBaseConfig.Instance.IsDevelopMode);
            this.lPanelQrcodeContainer.Controls.Add(_qrBrowser);
            GalvivelJsApi jsApi = new GalvivelJsApi(this._qrBrowser, this);
            // Set before Register so the page can use GalvivelJsApi without binding it itself. The
            // object is registered as asynchronous, so page calls into it return promises.
            this._qrBrowser.JavascriptObjectRepository.Settings.LegacyBindingEnabled = true;
            this._qrBrowser.JavascriptObjectRepository.Register("GalvivelJsApi", jsApi, true, BindingOptions.DefaultBinder);
            this._qrBrowser.Dock = DockStyle.Fill;
            this._qrBrowser.Margin = new Padding(0);
            var scalFactor = AppBaseConfig.Instance.DeviceInfo.ScalingFactor;
        }

        /// <summary>
        /// Round-trips the input through JSON to turn ApiResult&lt;LoginInfoModel&gt; into
        /// ApiResult&lt;LoginViewModel&gt; by matching property names. It needs Flag and a
        /// ServiceResult. A success that is not a weak password logs the user in, and a weak
        /// password offers a reset instead. Error code "9999", on either the result or its inner
        /// data, opens phone binding.
        /// </summary>
        private void DoQrLogin(ApiResult<LoginInfoModel> input)
        {
            string jsonstr = ConvertUtil.SerializeObject(input);
            ApiResult<LoginViewModel> data = ConvertUtil.DeserializeJsonToObject<ApiResult<LoginViewModel>>(jsonstr);

            if (data != null && data.Flag && data.ServiceResult != null)
            {
                if (data.ServiceResult.Success)
                {
                    if (data.ServiceResult.InnerData?.isWeakPassword != "1")
                    {
                        AppBaseConfig.Instance.LoginInfo = data.ServiceResult?.InnerData?.MapTo<LoginViewModel, LoginInfoModel>();
                        AppEvent.AppLogin?.Invoke(1, true, "");
                        // Invoke runs the DialogResult assignment on the form's own thread.
                        this.Invoke(new Action(() =>
                        {
                            this.DialogResult = DialogResult.OK;
                        }));
                    }
                    else
                    {
                        // 弱密码：不登录，提示重设密码
                        _toastDialog.ShowDialog(this, "您的密码过于简单，请重设后再登录", "确定", () => lblRetrievePassword_Click(this, EventArgs.Empty), "", null);
                    }
                }else if (data.ServiceResult.ErrorCode == "9999" || (data.ServiceResult.InnerData != null && data.ServiceResult.InnerData.code == "9999"))
                {
                    this.Invoke(new Action(() =>
                    {
                        // The unionid from the QR result is passed on so the bind-phone form can
                        // link the phone number to that identity.
                        string unionid = data.ServiceResult.InnerData?.unionid;
                        var frmReg = new FrmBindPhone(_appClientType, _appName, _webAppName, unionid);
                        // Modal, and shown without an owner. Login is completed only if the
                        // bind-phone form returns OK, using its LoginModel.
                        var dres = frmReg.ShowDialog(); 
                        if (dres == DialogResult.OK) {
                            AppBaseConfig.Instance.LoginInfo = frmReg.LoginModel?.MapTo<LoginViewModel, LoginInfoModel>();
                            AppEvent.AppLogin?.Invoke(1, true, "");
                            this.DialogResult = DialogResult.OK;
                        }
                    }));
                }
            } 
            else
            {
                // Reached when the converted result is null, Flag is false or ServiceResult is
                // missing.
                _toastDialog.ShowDialog(this, "登录失败，请重试！", "确定", null, "", null);
            }
        }

        /// <summary>
        /// This handler and the two after it open a web page in the default browser through shell
        /// execution.
        /// </summary>
        private void lblHelp_Click(object sender, EventArgs e)
        {
            System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo
            {
                FileName = "https://www.service-portal.example/#/app/nschelp",
                UseShellExecute = true
            };
            System.Diagnostics.Process.Start(startInfo);
        }

        private void lblService_Click(object sender, EventArgs e)
        {
            System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo
            {
                FileName = "https://www.service-portal.example/html/yinsi/reversetimecapsule/yonghu.html",
                UseShellExecute = true
            };
            System.Diagnostics.Process.Start(startInfo);
        }

        private void lblPrivacy_Click(object sender, EventArgs e)
        {
            System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo
            {
                FileName = "https://www.service-portal.example/html/yinsi/reversetimecapsule/yinsi.html",
                UseShellExecute = true
            };
            System.Diagnostics.Process.Start(startInfo);
        }

        /// <summary>
        /// Shows the password fields, then moves the highlight to this tab.
        /// </summary>
        private void btnPasswordLogin_Click(object sender, EventArgs e)
        {
            this._loginType = 1;
            this.ChangeLoginType();

            this.UpdateBtnStyle("btnPasswordLogin");
        }

        private void btnValidateCodeLogin_Click(object sender, EventArgs e)
        {
            this._loginType = 2;
            this.ChangeLoginType();
            this.UpdateBtnStyle("btnValidateCodeLogin");
        }

        /// <summary>
        /// Only swaps the input panel for the QR panel. _loginType keeps its last value, so DoLogin
        /// still reflects the previously chosen tab.
        /// </summary>
        private void btnQrCodeLogin_Click(object sender, EventArgs e)
        {
            this.UpdateBtnStyle("btnQrCodeLogin");
            this.lpanelInputContainer.Visible = false;
            this.lPanelQrcodeContainer.Visible = true;
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            this.DoLogin();
        }

        /// <summary>
        /// Also used as the weak-password toast callback in DoQrLogin, with the form itself as
        /// sender.
        /// </summary>
        private void lblRetrievePassword_Click(object sender, EventArgs e)
        {
            FrmRetrievePassword frmReg = new FrmRetrievePassword(_appClientType, _appName, _webAppName);
            frmReg.ShowDialog();
        }

        public void CloseWindow()
        {
        }

        /// <summary>
        /// The password box and the code box share the same location (118, 132), so exactly one of
        /// them is made visible and lblPassword is relabelled to match. The phone box is hidden
        /// during the switch and shown again at the end.
        /// </summary>
        private void ChangeLoginType()
        {
            this.txtUserName.Visible = false;
            this.lpanelInputContainer.Visible = true;
            this.lPanelQrcodeContainer.Visible = false;
            if (this._loginType == 1)
            {
                this.cbRememberPassword.Visible = true;
                this.txtPassword.Visible = true;
                this.txtValidateCode.Visible = false;
                this.btnGetValidateCode.Visible = false;
                this.lblRetrievePassword.Visible = true;
                this.lblPassword.Text = "密码";
                this.lblRegisterTip.Visible = false;
            }
            else
            {
                this.cbRememberPassword.Visible = false;
                this.txtPassword.Visible = false;
                this.txtValidateCode.Visible = true;
                this.btnGetValidateCode.Visible = true;
                this.lblRetrievePassword.Visible = false;
                this.lblPassword.Text = "验证码";
                this.lblRegisterTip.Visible = true;
            }
            this.txtUserName.Visible = true;
        }

        /// <summary>
        /// Matches buttons by their Name property. The chosen one gets the gold horizontal gradient
        /// and a dark text colour. The others are set to the flat dark background with grey text
        /// and no gradient.
        /// </summary>
        private void UpdateBtnStyle(string btnName)
        {
            var btns = new List<LButton>();
            btns.Add(btnPasswordLogin);
            btns.Add(btnValidateCodeLogin);
            btns.Add(btnQrCodeLogin);

            foreach (var btn in btns)
            {
                if (btn.Name == btnName)
                {
                    btn.ForeColor = Color.FromArgb(23, 19, 17);
                    btn.ForeColorHover = Color.FromArgb(23, 19, 17);
                    btn.LinearGradientbackgroud = true;
                    btn.BackgroudLinearGradientMode = LinearGradientMode.Horizontal;
                    btn.BackgroudStartColor = Color.FromArgb(237, 205, 160);
                    btn.BackgroudEndColor = Color.FromArgb(154, 101, 31);
                    btn.BorderColor = Color.FromArgb(154, 101, 31);
                }
                else
                {
                    btn.BackColor = Color.FromArgb(39, 42, 47);
                    btn.BackColorFill = Color.FromArgb(39, 42, 47);
                    btn.BackColorHover = Color.FromArgb(39, 42, 47);
                    btn.BackColorDisabled = Color.FromArgb(39, 42, 47);
                    btn.ForeColor = Color.FromArgb(133, 133, 134);
                    btn.ForeColorHover = Color.FromArgb(133, 133, 134);
                    btn.LinearGradientbackgroud = false;
                }
            }
        }

        /// <summary>
        /// All inputs are trimmed, so leading and trailing spaces in a password are dropped. Checks
        /// run in this order: phone present, phone is 11 digits, then the field for the current
        /// mode. The password and the code are both sent whatever the mode.
        /// </summary>
        private void DoLogin()
        {
            this.ShowMessage("");
            string userName = this.txtUserName.Text.Trim();
            string pwd = this.txtPassword.Text.Trim();
            string validateCode = this.txtValidateCode.Text.Trim();
            bool rememberPage = this.cbRememberPassword.Checked;
            if (string.IsNullOrEmpty(userName))
            {
                this._toastDialog.ShowDialog(this, "请输入手机号", "确定", null, "", null);
                return;
            }

            Regex r = new Regex(@"^\d{11}$");
            if (!r.IsMatch(userName))
            {
                this._toastDialog.ShowDialog(this, "手机号输入有误", "确定", null, "", null);
                return;
            }

            if (this._loginType == 1 && string.IsNullOrEmpty(pwd))
            {
                this._toastDialog.ShowDialog(this, "请输入密码", "确定", null, "", null);
                return;
            }

            if (this._loginType == 2 && string.IsNullOrEmpty(validateCode))
            {
                this._toastDialog.ShowDialog(this, "请输入验证码", "确定", null, "", null);
                return;
            }

            ShowMessage("登录中，请稍后...");

            
            // A blocking call on the UI thread. A null result means no response was parsed, and it
            // is reported separately from a server-side failure.
            WebApiResult<LoginViewModel> loginResult = CommonApi.SmsDoLogin(AppBaseConfig.Instance.ClientType, userName, pwd, validateCode, this._loginType);
            if (loginResult == null)
            {
                ShowMessage("登录出错,请稍后重试...");
                return;
            }

            if (loginResult != null && !loginResult.Success)
            {
                // Server failures go to lblMessage and not to a toast.
                ShowMessage(loginResult.Message);
                return;
            }

            ShowMessage("");

            // When the server flags a weak password, credentials are not saved and no login event
            // is raised.
            if (loginResult.InnerData?.isWeakPassword == "1")
            {
                this.Invoke(new Action(() =>
                {
                }));
            }
            else
            {
                // Credentials are stored only for password logins, together with the remember
                // flag.
                if (this._loginType == 1)
                {
                    DbService.GetInstance().SaveUserLogin(userName, pwd, rememberPage);
                }

                AppBaseConfig.Instance.LoginInfo = loginResult.InnerData?.MapTo<LoginViewModel, LoginInfoModel>();
                AppEvent.AppLogin?.Invoke(1, true, "");
                this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Goes through the dispatcher so any thread can call it. An empty string leaves the label
        /// visible but blank.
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
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // components holds timer1, so disposing it stops and releases the countdown timer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmLoginReverseTimeCapsule));
            this.lblHelp = new LLabel();
            this.btnPasswordLogin = new LButton();
            this.btnValidateCodeLogin = new LButton();
            this.btnQrCodeLogin = new LButton();
            this.lTransparentPanel1 = new LTransparentPanel();
            this.lLabel3 = new LLabel();
            this.lblService = new LLabel();
            this.lblPrivacy = new LLabel();
            this.lLabel5 = new LLabel();
            this.lPanel1 = new Galvivel.Windows.UIControl.LPanel();
            this.lPanelQrcodeContainer = new Galvivel.Windows.UIControl.LPanel();
            this.lpanelInputContainer = new Galvivel.Windows.UIControl.LPanel();
            this.lblRegisterTip = new System.Windows.Forms.Label();
            this.btnGetValidateCode = new System.Windows.Forms.Label();
            this.txtPassword = new Galvivel.Windows.UIControl.LTransparentTextbox();
            this.txtValidateCode = new Galvivel.Windows.UIControl.LTransparentTextbox();
            this.txtUserName = new Galvivel.Windows.UIControl.LTransparentTextbox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.cbRememberPassword = new System.Windows.Forms.CheckBox();
            this.lblRetrievePassword = new System.Windows.Forms.LinkLabel();
            this.btnLogin = new LButton();
            this.lblMessage = new LLabel();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.lTransparentPanel1.SuspendLayout();
            this.lPanel1.SuspendLayout();
            this.lpanelInputContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblHelp
            // 
            this.lblHelp.AutoSize = true;
            this.lblHelp.BackColor = System.Drawing.Color.Transparent;
            this.lblHelp.Depth = 0;
            this.lblHelp.Font = new System.Drawing.Font("HarmonyOS Sans SC", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblHelp.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
            this.lblHelp.ForeColorDisabled = System.Drawing.Color.Empty;
            this.lblHelp.Location = new System.Drawing.Point(864, 17);
            this.lblHelp.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblHelp.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.lblHelp.Name = "lblHelp";
            this.lblHelp.Size = new System.Drawing.Size(33, 21);
            this.lblHelp.TabIndex = 0;
            this.lblHelp.Text = "帮助";
            this.lblHelp.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.lblHelp.Click += new System.EventHandler(this.lblHelp_Click);
            // 
            // btnPasswordLogin
            // 
            this.btnPasswordLogin.AutoSize = false;
            this.btnPasswordLogin.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnPasswordLogin.BackColorDisabled = System.Drawing.Color.Empty;
            this.btnPasswordLogin.BackColorFill = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(42)))), ((int)(((byte)(47)))));
            this.btnPasswordLogin.BackColorFocused = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(42)))), ((int)(((byte)(47)))));
            this.btnPasswordLogin.BackColorHover = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(42)))), ((int)(((byte)(47)))));
            this.btnPasswordLogin.BackgroudEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(101)))), ((int)(((byte)(31)))));
            this.btnPasswordLogin.BackgroudLinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.btnPasswordLogin.BackgroudStartColor = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(205)))), ((int)(((byte)(160)))));
            this.btnPasswordLogin.BorderColor = System.Drawing.Color.Empty;
            this.btnPasswordLogin.Depth = 0;
            this.btnPasswordLogin.Font = new System.Drawing.Font("HarmonyOS Sans SC", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.btnPasswordLogin.FontType = Galvivel.Windows.UIControl.Common.FontManage.fontType.SourceHanSerifOption181;
            this.btnPasswordLogin.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(133)))), ((int)(((byte)(133)))), ((int)(((byte)(134)))));
            this.btnPasswordLogin.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(133)))), ((int)(((byte)(133)))), ((int)(((byte)(134)))));
            this.btnPasswordLogin.ForeColorHover = System.Drawing.Color.FromArgb(((int)(((byte)(133)))), ((int)(((byte)(133)))), ((int)(((byte)(134)))));
            this.btnPasswordLogin.Icon = null;
            this.btnPasswordLogin.LinearGradientbackgroud = true;
            this.btnPasswordLogin.Location = new System.Drawing.Point(14, 10);
            this.btnPasswordLogin.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.btnPasswordLogin.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.btnPasswordLogin.Name = "btnPasswordLogin";
            this.btnPasswordLogin.Radius = 15F;
            this.btnPasswordLogin.Size = new System.Drawing.Size(120, 30);
            this.btnPasswordLogin.TabIndex = 0;
            this.btnPasswordLogin.Text = "密码登录";
            this.btnPasswordLogin.Type = LButton.GalvivelButtonType.SecondaryText;
            this.btnPasswordLogin.UseVisualStyleBackColor = true;
            this.btnPasswordLogin.Click += new System.EventHandler(this.btnPasswordLogin_Click);
            // 
            // btnValidateCodeLogin
            // 
            this.btnValidateCodeLogin.AutoSize = false;
            this.btnValidateCodeLogin.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnValidateCodeLogin.BackColorDisabled = System.Drawing.Color.Empty;
            this.btnValidateCodeLogin.BackColorFill = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(42)))), ((int)(((byte)(47)))));
            this.btnValidateCodeLogin.BackColorFocused = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(42)))), ((int)(((byte)(47)))));
            this.btnValidateCodeLogin.BackColorHover = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(42)))), ((int)(((byte)(47)))));
            this.btnValidateCodeLogin.BackgroudEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(101)))), ((int)(((byte)(31)))));
            this.btnValidateCodeLogin.BackgroudLinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.btnValidateCodeLogin.BackgroudStartColor = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(205)))), ((int)(((byte)(160)))));
            this.btnValidateCodeLogin.BorderColor = System.Drawing.Color.Empty;
            this.btnValidateCodeLogin.Depth = 0;
            this.btnValidateCodeLogin.Font = new System.Drawing.Font("HarmonyOS Sans SC", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.btnValidateCodeLogin.FontType = Galvivel.Windows.UIControl.Common.FontManage.fontType.SourceHanSerifOption161;
            this.btnValidateCodeLogin.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(133)))), ((int)(((byte)(133)))), ((int)(((byte)(134)))));
            this.btnValidateCodeLogin.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(133)))), ((int)(((byte)(133)))), ((int)(((byte)(134)))));
            this.btnValidateCodeLogin.ForeColorHover = System.Drawing.Color.FromArgb(((int)(((byte)(133)))), ((int)(((byte)(133)))), ((int)(((byte)(134)))));
            this.btnValidateCodeLogin.Icon = null;
            this.btnValidateCodeLogin.LinearGradientbackgroud = false;
            this.btnValidateCodeLogin.Location = new System.Drawing.Point(152, 10);
            this.btnValidateCodeLogin.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.btnValidateCodeLogin.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.btnValidateCodeLogin.Name = "btnValidateCodeLogin";
            this.btnValidateCodeLogin.Radius = 15F;
            this.btnValidateCodeLogin.Size = new System.Drawing.Size(120, 30);
            this.btnValidateCodeLogin.TabIndex = 0;
            this.btnValidateCodeLogin.Text = "验证码登录";
            this.btnValidateCodeLogin.Type = LButton.GalvivelButtonType.SecondaryText;
            this.btnValidateCodeLogin.UseVisualStyleBackColor = true;
            this.btnValidateCodeLogin.Click += new System.EventHandler(this.btnValidateCodeLogin_Click);
            // 
            // btnQrCodeLogin
            // 
            this.btnQrCodeLogin.AutoSize = false;
            this.btnQrCodeLogin.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnQrCodeLogin.BackColorDisabled = System.Drawing.Color.Empty;
            this.btnQrCodeLogin.BackColorFill = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(42)))), ((int)(((byte)(47)))));
            this.btnQrCodeLogin.BackColorFocused = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(42)))), ((int)(((byte)(47)))));
            this.btnQrCodeLogin.BackColorHover = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(42)))), ((int)(((byte)(47)))));
            this.btnQrCodeLogin.BackgroudEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(101)))), ((int)(((byte)(31)))));
            this.btnQrCodeLogin.BackgroudLinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.btnQrCodeLogin.BackgroudStartColor = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(205)))), ((int)(((byte)(160)))));
            this.btnQrCodeLogin.BorderColor = System.Drawing.Color.Empty;
            this.btnQrCodeLogin.Depth = 0;
            this.btnQrCodeLogin.Font = new System.Drawing.Font("HarmonyOS Sans SC", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.btnQrCodeLogin.FontType = Galvivel.Windows.UIControl.Common.FontManage.fontType.SourceHanSerifOption161;
            this.btnQrCodeLogin.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(133)))), ((int)(((byte)(133)))), ((int)(((byte)(134)))));
            this.btnQrCodeLogin.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(133)))), ((int)(((byte)(133)))), ((int)(((byte)(134)))));
            this.btnQrCodeLogin.ForeColorHover = System.Drawing.Color.FromArgb(((int)(((byte)(133)))), ((int)(((byte)(133)))), ((int)(((byte)(134)))));
            this.btnQrCodeLogin.Icon = null;
            this.btnQrCodeLogin.LinearGradientbackgroud = false;
            this.btnQrCodeLogin.Location = new System.Drawing.Point(284, 10);
            this.btnQrCodeLogin.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.btnQrCodeLogin.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.btnQrCodeLogin.Name = "btnQrCodeLogin";
            this.btnQrCodeLogin.Radius = 15F;
            this.btnQrCodeLogin.Size = new System.Drawing.Size(120, 30);
            this.btnQrCodeLogin.TabIndex = 0;
            this.btnQrCodeLogin.Text = "二维码登录";
            this.btnQrCodeLogin.Type = LButton.GalvivelButtonType.SecondaryText;
            this.btnQrCodeLogin.UseVisualStyleBackColor = true;
            this.btnQrCodeLogin.Click += new System.EventHandler(this.btnQrCodeLogin_Click);
            // 
            // lTransparentPanel1
            // 
            this.lTransparentPanel1.Alpha = 255;
            this.lTransparentPanel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(42)))), ((int)(((byte)(47)))));
            this.lTransparentPanel1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(42)))), ((int)(((byte)(47)))));
            this.lTransparentPanel1.BorderDashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.lTransparentPanel1.Controls.Add(this.btnQrCodeLogin);
            this.lTransparentPanel1.Controls.Add(this.btnValidateCodeLogin);
            this.lTransparentPanel1.Controls.Add(this.btnPasswordLogin);
            this.lTransparentPanel1.CornerRadius = 20;
            this.lTransparentPanel1.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lTransparentPanel1.Location = new System.Drawing.Point(265, 154);
            this.lTransparentPanel1.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.lTransparentPanel1.Name = "lTransparentPanel1";
            this.lTransparentPanel1.Size = new System.Drawing.Size(425, 48);
            this.lTransparentPanel1.TabIndex = 1;
            // 
            // lLabel3
            // 
            this.lLabel3.AutoSize = true;
            this.lLabel3.BackColor = System.Drawing.Color.Transparent;
            this.lLabel3.Depth = 0;
            this.lLabel3.Font = new System.Drawing.Font("HarmonyOS Sans SC", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lLabel3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(99)))), ((int)(((byte)(99)))), ((int)(((byte)(99)))));
            this.lLabel3.ForeColorDisabled = System.Drawing.Color.Empty;
            this.lLabel3.Location = new System.Drawing.Point(57, 295);
            this.lLabel3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lLabel3.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.lLabel3.Name = "lLabel3";
            this.lLabel3.Size = new System.Drawing.Size(113, 21);
            this.lLabel3.TabIndex = 25;
            this.lLabel3.Text = "登录即代表同意";
            this.lLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblService
            // 
            this.lblService.AutoSize = true;
            this.lblService.BackColor = System.Drawing.Color.Transparent;
            this.lblService.Depth = 0;
            this.lblService.Font = new System.Drawing.Font("HarmonyOS Sans SC", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblService.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(90)))), ((int)(((byte)(133)))));
            this.lblService.ForeColorDisabled = System.Drawing.Color.Empty;
            this.lblService.Location = new System.Drawing.Point(174, 295);
            this.lblService.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblService.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.lblService.Name = "lblService";
            this.lblService.Size = new System.Drawing.Size(129, 21);
            this.lblService.TabIndex = 26;
            this.lblService.Text = "《用户服务协议》";
            this.lblService.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblService.Click += new System.EventHandler(this.lblService_Click);
            // 
            // lblPrivacy
            // 
            this.lblPrivacy.AutoSize = true;
            this.lblPrivacy.BackColor = System.Drawing.Color.Transparent;
            this.lblPrivacy.Depth = 0;
            this.lblPrivacy.Font = new System.Drawing.Font("HarmonyOS Sans SC", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblPrivacy.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(90)))), ((int)(((byte)(133)))));
            this.lblPrivacy.ForeColorDisabled = System.Drawing.Color.Empty;
            this.lblPrivacy.Location = new System.Drawing.Point(328, 295);
            this.lblPrivacy.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblPrivacy.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.lblPrivacy.Name = "lblPrivacy";
            this.lblPrivacy.Size = new System.Drawing.Size(97, 21);
            this.lblPrivacy.TabIndex = 27;
            this.lblPrivacy.Text = "《隐私协议》";
            this.lblPrivacy.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblPrivacy.Click += new System.EventHandler(this.lblPrivacy_Click);
            // 
            // lLabel5
            // 
            this.lLabel5.AutoSize = true;
            this.lLabel5.BackColor = System.Drawing.Color.Transparent;
            this.lLabel5.Depth = 0;
            this.lLabel5.Font = new System.Drawing.Font("HarmonyOS Sans SC", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lLabel5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(99)))), ((int)(((byte)(99)))), ((int)(((byte)(99)))));
            this.lLabel5.ForeColorDisabled = System.Drawing.Color.Empty;
            this.lLabel5.Location = new System.Drawing.Point(307, 295);
            this.lLabel5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lLabel5.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.lLabel5.Name = "lLabel5";
            this.lLabel5.Size = new System.Drawing.Size(17, 21);
            this.lLabel5.TabIndex = 28;
            this.lLabel5.Text = "和";
            this.lLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lPanel1
            // 
            this.lPanel1.BackColor = System.Drawing.Color.Transparent;
            this.lPanel1.Controls.Add(this.lPanelQrcodeContainer);
            this.lPanel1.Controls.Add(this.lpanelInputContainer);
            this.lPanel1.Depth = 0;
            this.lPanel1.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lPanel1.Location = new System.Drawing.Point(250, 208);
            this.lPanel1.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.lPanel1.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.lPanel1.Name = "lPanel1";
            this.lPanel1.Size = new System.Drawing.Size(466, 449);
            this.lPanel1.TabIndex = 34;
            // 
            // lPanelQrcodeContainer
            // 
            this.lPanelQrcodeContainer.BackColor = System.Drawing.Color.Transparent;
            this.lPanelQrcodeContainer.Depth = 0;
            this.lPanelQrcodeContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lPanelQrcodeContainer.Location = new System.Drawing.Point(0, 344);
            this.lPanelQrcodeContainer.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.lPanelQrcodeContainer.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.lPanelQrcodeContainer.Name = "lPanelQrcodeContainer";
            this.lPanelQrcodeContainer.Size = new System.Drawing.Size(466, 105);
            this.lPanelQrcodeContainer.TabIndex = 1;
            this.lPanelQrcodeContainer.Visible = false;
            // 
            // lpanelInputContainer
            // 
            this.lpanelInputContainer.BackColor = System.Drawing.Color.Transparent;
            this.lpanelInputContainer.Controls.Add(this.lblRegisterTip);
            this.lpanelInputContainer.Controls.Add(this.btnGetValidateCode);
            this.lpanelInputContainer.Controls.Add(this.txtPassword);
            this.lpanelInputContainer.Controls.Add(this.txtValidateCode);
            this.lpanelInputContainer.Controls.Add(this.txtUserName);
            this.lpanelInputContainer.Controls.Add(this.lblPassword);
            this.lpanelInputContainer.Controls.Add(this.label1);
            this.lpanelInputContainer.Controls.Add(this.cbRememberPassword);
            this.lpanelInputContainer.Controls.Add(this.lblRetrievePassword);
            this.lpanelInputContainer.Controls.Add(this.btnLogin);
            this.lpanelInputContainer.Controls.Add(this.lLabel5);
            this.lpanelInputContainer.Controls.Add(this.lblMessage);
            this.lpanelInputContainer.Controls.Add(this.lblPrivacy);
            this.lpanelInputContainer.Controls.Add(this.lblService);
            this.lpanelInputContainer.Controls.Add(this.lLabel3);
            this.lpanelInputContainer.Depth = 0;
            this.lpanelInputContainer.Dock = System.Windows.Forms.DockStyle.Top;
            this.lpanelInputContainer.Location = new System.Drawing.Point(0, 0);
            this.lpanelInputContainer.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.lpanelInputContainer.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.lpanelInputContainer.Name = "lpanelInputContainer";
            this.lpanelInputContainer.Size = new System.Drawing.Size(466, 344);
            this.lpanelInputContainer.TabIndex = 0;
            // 
            // lblRegisterTip
            // 
            this.lblRegisterTip.AutoSize = true;
            this.lblRegisterTip.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(254)))), ((int)(((byte)(254)))));
            this.lblRegisterTip.Location = new System.Drawing.Point(77, 31);
            this.lblRegisterTip.Name = "lblRegisterTip";
            this.lblRegisterTip.Size = new System.Drawing.Size(279, 16);
            this.lblRegisterTip.TabIndex = 41;
            this.lblRegisterTip.Text = "未注册的手机号登录成功后将自动注册";
            this.lblRegisterTip.Visible = false;
            // 
            // btnGetValidateCode
            // 
            this.btnGetValidateCode.AutoSize = true;
            this.btnGetValidateCode.Location = new System.Drawing.Point(317, 88);
            this.btnGetValidateCode.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.btnGetValidateCode.Name = "btnGetValidateCode";
            this.btnGetValidateCode.Size = new System.Drawing.Size(87, 16);
            this.btnGetValidateCode.TabIndex = 40;
            this.btnGetValidateCode.Text = "发送验证码";
            this.btnGetValidateCode.Visible = false;
            this.btnGetValidateCode.Click += new System.EventHandler(this.btnGetValidateCode_Click);
            // 
            // txtPassword
            // 
            this.txtPassword.BorderColor = System.Drawing.Color.White;
            this.txtPassword.BorderType = Galvivel.Windows.UIControl.TextBoxBorderType.BottomLine;
            this.txtPassword.Depth = 0;
            this.txtPassword.Font = new System.Drawing.Font("宋体", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.txtPassword.ForeColor = System.Drawing.Color.White;
            this.txtPassword.Location = new System.Drawing.Point(118, 132);
            this.txtPassword.Margin = new System.Windows.Forms.Padding(2);
            this.txtPassword.MaxLength = 20;
            this.txtPassword.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.ReadOnly = false;
            this.txtPassword.Size = new System.Drawing.Size(239, 30);
            this.txtPassword.TabIndex = 39;
            // 
            // txtValidateCode
            // 
            this.txtValidateCode.BorderColor = System.Drawing.Color.White;
            this.txtValidateCode.BorderType = Galvivel.Windows.UIControl.TextBoxBorderType.BottomLine;
            this.txtValidateCode.Depth = 0;
            this.txtValidateCode.Font = new System.Drawing.Font("宋体", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.txtValidateCode.ForeColor = System.Drawing.Color.White;
            this.txtValidateCode.Location = new System.Drawing.Point(118, 132);
            this.txtValidateCode.Margin = new System.Windows.Forms.Padding(2);
            this.txtValidateCode.MaxLength = 8;
            this.txtValidateCode.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.txtValidateCode.Name = "txtValidateCode";
            this.txtValidateCode.PasswordChar = '\0';
            this.txtValidateCode.ReadOnly = false;
            this.txtValidateCode.Size = new System.Drawing.Size(239, 30);
            this.txtValidateCode.TabIndex = 39;
            // 
            // txtUserName
            // 
            this.txtUserName.BorderColor = System.Drawing.Color.White;
            this.txtUserName.BorderType = Galvivel.Windows.UIControl.TextBoxBorderType.BottomLine;
            this.txtUserName.Depth = 0;
            this.txtUserName.Font = new System.Drawing.Font("宋体", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.txtUserName.ForeColor = System.Drawing.Color.White;
            this.txtUserName.Location = new System.Drawing.Point(118, 80);
            this.txtUserName.Margin = new System.Windows.Forms.Padding(2);
            this.txtUserName.MaxLength = 11;
            this.txtUserName.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.PasswordChar = '\0';
            this.txtUserName.ReadOnly = false;
            this.txtUserName.Size = new System.Drawing.Size(239, 30);
            this.txtUserName.TabIndex = 39;
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.ForeColor = System.Drawing.Color.White;
            this.lblPassword.Location = new System.Drawing.Point(47, 141);
            this.lblPassword.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(47, 16);
            this.lblPassword.TabIndex = 38;
            this.lblPassword.Text = "密 码";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(47, 89);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(55, 16);
            this.label1.TabIndex = 38;
            this.label1.Text = "手机号";
            // 
            // cbRememberPassword
            // 
            this.cbRememberPassword.AutoSize = true;
            this.cbRememberPassword.Font = new System.Drawing.Font("宋体", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.cbRememberPassword.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(254)))), ((int)(((byte)(254)))));
            this.cbRememberPassword.Location = new System.Drawing.Point(47, 184);
            this.cbRememberPassword.Margin = new System.Windows.Forms.Padding(2);
            this.cbRememberPassword.Name = "cbRememberPassword";
            this.cbRememberPassword.Size = new System.Drawing.Size(82, 18);
            this.cbRememberPassword.TabIndex = 37;
            this.cbRememberPassword.Text = "记住密码";
            this.cbRememberPassword.UseVisualStyleBackColor = true;
            // 
            // lblRetrievePassword
            // 
            this.lblRetrievePassword.AutoSize = true;
            this.lblRetrievePassword.Font = new System.Drawing.Font("宋体", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.lblRetrievePassword.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(90)))), ((int)(((byte)(133)))));
            this.lblRetrievePassword.Location = new System.Drawing.Point(340, 186);
            this.lblRetrievePassword.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblRetrievePassword.Name = "lblRetrievePassword";
            this.lblRetrievePassword.Size = new System.Drawing.Size(77, 14);
            this.lblRetrievePassword.TabIndex = 36;
            this.lblRetrievePassword.TabStop = true;
            this.lblRetrievePassword.Text = "忘记密码？";
            this.lblRetrievePassword.Click += new System.EventHandler(this.lblRetrievePassword_Click);
            // 
            // btnLogin
            // 
            this.btnLogin.AutoSize = false;
            this.btnLogin.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnLogin.BackColorDisabled = System.Drawing.Color.Empty;
            this.btnLogin.BackColorFill = System.Drawing.Color.AliceBlue;
            this.btnLogin.BackColorFocused = System.Drawing.Color.AliceBlue;
            this.btnLogin.BackColorHover = System.Drawing.Color.AliceBlue;
            this.btnLogin.BackgroudEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(101)))), ((int)(((byte)(31)))));
            this.btnLogin.BackgroudLinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.btnLogin.BackgroudStartColor = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(205)))), ((int)(((byte)(160)))));
            this.btnLogin.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(101)))), ((int)(((byte)(31)))));
            this.btnLogin.Depth = 0;
            this.btnLogin.DrawShadows = false;
            this.btnLogin.Font = new System.Drawing.Font("HarmonyOS Sans SC", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.btnLogin.FontType = Galvivel.Windows.UIControl.Common.FontManage.fontType.SourceHanSerifOption181;
            this.btnLogin.ForeColor = System.Drawing.Color.White;
            this.btnLogin.ForeColorDisabled = System.Drawing.Color.WhiteSmoke;
            this.btnLogin.ForeColorHover = System.Drawing.Color.White;
            this.btnLogin.Icon = null;
            this.btnLogin.LinearGradientbackgroud = true;
            this.btnLogin.Location = new System.Drawing.Point(135, 236);
            this.btnLogin.Margin = new System.Windows.Forms.Padding(7);
            this.btnLogin.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Radius = 15F;
            this.btnLogin.Size = new System.Drawing.Size(180, 30);
            this.btnLogin.TabIndex = 35;
            this.btnLogin.Text = "登录";
            this.btnLogin.Type = LButton.GalvivelButtonType.Primary;
            this.btnLogin.UseVisualStyleBackColor = true;
            this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
            // 
            // lblMessage
            // 
            this.lblMessage.AutoSize = true;
            this.lblMessage.Depth = 0;
            this.lblMessage.Font = new System.Drawing.Font("HarmonyOS Sans SC", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblMessage.ForeColor = System.Drawing.Color.Red;
            this.lblMessage.ForeColorDisabled = System.Drawing.Color.Empty;
            this.lblMessage.Location = new System.Drawing.Point(211, 208);
            this.lblMessage.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblMessage.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(37, 21);
            this.lblMessage.TabIndex = 24;
            this.lblMessage.Text = "error";
            this.lblMessage.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.lblMessage.Visible = false;
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // FrmLoginReverseTimeCapsule
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.BackgroundImage = global::Galvivel.Windows.UICommon.Properties.Resources.img_login_ReverseTimeCapsule;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(960, 660);
            this.Controls.Add(this.lPanel1);
            this.Controls.Add(this.lTransparentPanel1);
            this.Controls.Add(this.lblHelp);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.Name = "FrmLoginReverseTimeCapsule";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FrmLoginReverseTimeCapsule";
            this.Load += new System.EventHandler(this.FrmLoginReverseTimeCapsule_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FrmCloudChamberlainLogin_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FrmCloudChamberlainLogin_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.FrmCloudChamberlainLogin_MouseUp);
            this.lTransparentPanel1.ResumeLayout(false);
            this.lPanel1.ResumeLayout(false);
            this.lpanelInputContainer.ResumeLayout(false);
            this.lpanelInputContainer.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
