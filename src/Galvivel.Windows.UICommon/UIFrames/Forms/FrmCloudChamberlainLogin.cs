/*
 * Runs a borderless login window that lets a phone-number user sign in either with a password or
 * with an SMS code. The constructor fills in any saved login, and clicking lblLoginType flips
 * _loginType, while UpdateControlStatus swaps which input box and button are visible. Requesting a
 * code first checks the number, then shows a human-verification box in a mask dialog. Its success
 * reaches DoSendSmsCode either through the FrmVerifyBox callback or through
 * EventHelper.NoticeVerifyHumanResult, and DoSendSmsCode then starts a one-second countdown timer.
 * DoLogin checks the inputs and the network, calls CommonApi.SmsDoLogin, stores the result and
 * sets DialogResult.
 */
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.BaseModel.GalvivelWindows;
using Galvivel.Windows.Common.Helper;
using Galvivel.Windows.Contract.Enums;
using Galvivel.Windows.Models;
using Galvivel.Windows.Models.ApiModels.MiddlePlatform;
using Galvivel.Windows.Models.Event;
using Galvivel.Windows.Service.Apis;
using Galvivel.Windows.Service.Database;
using Galvivel.Windows.Service.Network;
using Galvivel.Windows.UICommon.UIFrames.Common;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Galvivel.Windows.UIControl;
using Galvivel.Windows.AppBusiness.General;
using Galvivel.Windows.UIControl.Common;
using static Galvivel.Windows.AppBusiness.General.LoginBusiness;

namespace Galvivel.Windows.UICommon.UIFrames.Forms
{
    /// <summary>
    /// 云管家登录窗口
    /// </summary>
    public partial class FrmCloudChamberlainLogin : Form, IWindowUseBrower
    {
        /// <summary>
        /// Hit area of the painted close cross, used both by OnPaint and OnMouseClick. With the
        /// 960-pixel-wide client it is (920,10,30,30), so the cross is drawn from (926,16) to
        /// (944,34).
        /// </summary>
        private Rectangle _closeButtonRect;
        /// <summary>
        /// Starts in password mode; UpdateControlStatus in the constructor reads it to decide which
        /// inputs to show.
        /// </summary>
        private UserLoginType _loginType = UserLoginType.Password;
        private ToastDialog _toastDialog;
        private MaskDialog _maskDialog;
        private FrmVerifyBox _verifybox;
        private Dispatcher _dispatcher;
        /// <summary>
        /// Countdown value shown on btnGetValidateCode while a new code cannot be requested; reset
        /// to 60 before each countdown.
        /// </summary>
        private int _seconds = 60;
        /// <summary>
        /// Negated client coordinates of the press point; adding them to the screen cursor position
        /// gives the form location that keeps the grab point under the cursor.
        /// </summary>
        private Point _mouseOff;
        private bool _leftFlag;

        public FrmCloudChamberlainLogin(AppClientType clientType, string appName, string webAppName)
        {
            // Must run before UpdateControlStatus and the saved-login fill below, which both touch
            // the controls it creates.
            InitializeComponent();
            // 启用双缓冲
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            UpdateStyles();

            _closeButtonRect = new Rectangle(ClientSize.Width - 40, 10, 30, 30);
            // The designer leaves txtPassword hidden, so this call is what shows it for the
            // initial password mode.
            UpdateControlStatus();
            _maskDialog = new MaskDialog();
            _toastDialog = new ToastDialog();
            _dispatcher = new Dispatcher(this);

            // Assigning replaces whatever handler the static hook held before, so verification
            // results from that path now reach this form.
            EventHelper.NoticeVerifyHumanResult = DoNoticeVerifyHumanResult;
            // Results that are null, or that arrive after the form is disposed, are ignored.
            // Others are marshalled through _dispatcher, and the mask is closed whether or not
            // code is "0".
            _verifybox = new FrmVerifyBox(VerifyBoxFromType.Login, "cloudsteward", result =>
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


            // A saved login fills both user name and password and ticks the remember box, so the
            // user can log in with one click.
            var user = DbService.GetInstance().QueryLoginUser();
            if (user != null)
            {
                txtUserName.Text = user.userName;
                txtPassword.Text = user.password;
                cbRememberPassword.Checked = true;
            }
        }
        public void CloseWindow()
        {
        }
        #region 窗体支持拖动

        private void FrmCloudChamberlainLogin_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Pressing at client point (100,50) stores (-100,-50); a later cursor at screen
                // (500,300) moves the form to (400,250).
                _mouseOff = new Point(-e.X, -e.Y);
                _leftFlag = true;
            }
        }

        private void FrmCloudChamberlainLogin_MouseUp(object sender, MouseEventArgs e)
        {
            // Releasing the button ends the drag, so later mouse moves no longer reposition the
            // form.
            if (_leftFlag)
            {
                _leftFlag = false;
            }
        }

        private void FrmCloudChamberlainLogin_MouseMove(object sender, MouseEventArgs e)
        {
            if (_leftFlag)
            {
                Point newPos = Control.MousePosition;
                newPos.Offset(_mouseOff.X, _mouseOff.Y);
                this.Location = newPos;
            }
        }

        #endregion


        // 绘制关闭按钮
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;

            // 绘制一个简单的关闭按钮（用一个叉号表示）
            using (Pen pen = new Pen(Color.White, 2))
            {
                // 画一个简单的叉号
                g.DrawLine(pen, _closeButtonRect.Left + 6, _closeButtonRect.Top + 6, _closeButtonRect.Right - 6, _closeButtonRect.Bottom - 6);
                // Second diagonal of the cross; both lines are inset 6 pixels from the rectangle
                // edges.
                g.DrawLine(pen, _closeButtonRect.Left + 6, _closeButtonRect.Bottom - 6, _closeButtonRect.Right - 6, _closeButtonRect.Top + 6);
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            // Only clicks on the form surface reach here; clicks on child controls inside the
            // panel do not trigger closing.
            if (_closeButtonRect.Contains(e.Location))
            {
                this.Close();
            }
        }

        // 调整按钮位置以适应窗口大小变化
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            _closeButtonRect = new Rectangle(ClientSize.Width - 40, 10, 30, 30);
            Invalidate();
        }

        private void FrmCloudChamberlainLogin_Load(object sender, EventArgs e)
        {
            // 将窗体置于最前端 来显示验证框
            this.BringToFront();
            LoginBusiness.CopyUpdateProgramFiles();
        }

        #region Button Click

        private void btnGetValidateCode_Click(object sender, EventArgs e)
        {
            try
            {
                lblErrorMessage.Text = "";
                // Errors before verification go to a toast, not to lblErrorMessage as in DoLogin.
                if (string.IsNullOrEmpty(txtUserName.Text.Trim()))
                {
                    _toastDialog.ShowDialog(this, "请输入手机号", "确定", null, "", null);
                    return;
                }
                // Exactly eleven digits, matching txtUserName.MaxLength; a ten-digit entry or one
                // with a space inside fails.
                var regex = new Regex("^\\d{11}$");
                if (!regex.IsMatch(txtUserName.Text.Trim()))
                {
                    _toastDialog.ShowDialog(this, "手机号输入有误", "确定", null, "", null);
                    return;
                }
                // No SMS is sent here; the send happens only after verification reports success.
                ShowVerifyHumanBox();
                txtValidateCode.Focus();
            }
            catch (Exception exception)
            {
                Trace.WriteLine(exception.Message);
            }
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Shows the value before decrementing, so ticks display 60 down to 0. After showing 0
            // the value becomes -1 and the button is re-enabled, which takes about 61 seconds.
            btnGetValidateCode.Text = $"{_seconds} 秒后重新获取";
            _seconds--;
            if (_seconds < 0)
            {
                _seconds = 60;
                btnGetValidateCode.Text = "重新获取";
                timer1.Stop();
                btnGetValidateCode.Enabled = true;//按钮控件可用
            }
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            lblErrorMessage.Text = "";
            DoLogin();
        }

        private void txtPassword_KeyDown(object sender, KeyEventArgs e)
        {
            // Both input boxes sit in the same spot, and Enter only logs in from the box that
            // belongs to the current mode.
            if (e.KeyCode == Keys.Enter && _loginType == UserLoginType.Password)
            {
                DoLogin();
            }
        }

        private void txtValidateCode_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && _loginType == UserLoginType.ValidateCode)
            {
                DoLogin();
            }
        }

        private void lblLoginType_Click(object sender, EventArgs e)
        {
            // Toggles between the two modes; UpdateControlStatus then swaps the visible inputs and
            // the label text.
            _loginType = _loginType == UserLoginType.Password ? UserLoginType.ValidateCode : UserLoginType.Password;
            UpdateControlStatus();
        }
        #endregion
        private void DoLogin()
        {
            lblErrorMessage.Text = "";
            // Checks run in order: user name, then the field the mode needs, then connectivity.
            // The first failure sets the label and stops.
            if (string.IsNullOrEmpty(txtUserName.Text.Trim()))
            {
                lblErrorMessage.Text = "请输入手机号";
                return;
            }
            //账户密码登录则需要密码
            if (_loginType == UserLoginType.Password && string.IsNullOrEmpty(txtPassword.Text.Trim()))
            {
                lblErrorMessage.Text = "请输入密码";
                return;
            }
            //短信验证码则需验证码
            if (_loginType == UserLoginType.ValidateCode && string.IsNullOrEmpty(txtValidateCode.Text.Trim()))
            {
                lblErrorMessage.Text = "请输入验证码";
                return;
            }

            if (!NetStatusService.GetInstance().IsConnected)
            {
                lblErrorMessage.Text = "网络异常，请检查网络设置";
                return;
            }
            // Password and code are both sent whatever the mode; loginModel (1 password, 2 code)
            // is passed along to tell them apart.
            var loginInfo = new LoginInput()
            {
                userName = txtUserName.Text.Trim(),
                password = txtPassword.Text.Trim(),
                loginCode = txtValidateCode.Text.Trim(),
            };
            var loginModel = _loginType == UserLoginType.Password ? 1 : 2;
            ShowMessage("登录中，请稍后...");

            //登录请求
            var result = CommonApi.SmsDoLogin(AppBaseConfig.Instance.ClientType, loginInfo.userName, loginInfo.password, loginInfo.loginCode, loginModel);
            //未知错误
            if (result == null)
            {
                ShowMessage("登录出错,请稍后重试...");
                return;
            }
            //错误信息提示
            if (result != null && result.Success == false)
            {
                ShowMessage(result.Message);
                return;
            }
            lblErrorMessage.Text = "";


            //弱密码
            if (result.InnerData?.isWeakPassword == "1")
            {
                this.Invoke(new Action(() =>
                {
                }));
            }
            else
            {
                // Credentials are stored only in password mode, with the checkbox state passed
                // along as the remember flag.
                if (_loginType == UserLoginType.Password)
                {
                    var rememberPassword = cbRememberPassword.Checked;
                    DbService.GetInstance().SaveUserLogin(loginInfo.userName, loginInfo.password, rememberPassword);
                }
                // A null InnerData leaves LoginInfo null.
                AppBaseConfig.Instance.LoginInfo = result.InnerData?.MapTo<LoginViewModel, LoginInfoModel>();
                //记录用户登录日志
                AppEvent.AppLogin?.Invoke(1, true, "");
                // When the form is shown with ShowDialog, setting this closes it and returns OK to
                // the caller.
                this.DialogResult = DialogResult.OK;
            }
        }

        private void ShowMessage(string text)
        {
            try
            {
                // Invoke runs the update on the form's thread; any failure, for example on a
                // disposed form, is only traced.
                this.Invoke(new Action(() =>
                {
                    lblErrorMessage.Text = text;
                }));
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }

        #region 人机验证
        private void ShowVerifyHumanBox()
        {
            // The verification box is shown inside the mask at 330 by 290.
            _maskDialog?.ShowDialog(this, _verifybox, 330, 290);
        }
        /// <summary>
        /// 更新控件状态
        /// </summary>
        private void UpdateControlStatus()
        {
            // Clears any earlier error on every mode switch.
            lblErrorMessage.Text = "";
            if (_loginType == UserLoginType.Password)
            {
                txtPassword.Visible = true;
                txtValidateCode.Visible = false;
                lblLoginType.Text = "短信登录";
                btnGetValidateCode.Visible = false;
            }
            else
            {
                txtPassword.Visible = false;
                txtValidateCode.Visible = true;
                lblLoginType.Text = "密码登录";
                btnGetValidateCode.Visible = true;
            }
        }

        /// <summary>
        /// 人机交互返回信息
        /// </summary>
        /// <param name="form"></param>
        /// <param name="code"></param>
        /// <param name="token"></param>
        private void DoNoticeVerifyHumanResult(string form, string code, string token)
        {
            try
            {
                _dispatcher.Invoke(() =>
                {
                    // Notifications for other forms are ignored; only "login" results send a code
                    // or close the mask.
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
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// 发送登录短信验证码
        /// </summary>
        /// <param name="token"></param>
        private void DoSendSmsCode(string token)
        {
            // Disabled before the request so a second send cannot start. It is re-enabled on
            // failure here, or by timer1_Tick when the countdown ends.
            btnGetValidateCode.Enabled = false;
            txtValidateCode.Select();
            var result = CommonApi.GetLoginValidateCode(txtUserName.Text.Trim(), token);
            if (result != null && result.Success)
            {
                // Reset before starting so each countdown begins from 60 even if an earlier one
                // was cut short.
                _seconds = 60;
                timer1.Start();
                txtValidateCode.Focus();
            }
            else
            {
                var message = result == null ? "获取验证码出错" : result.Message;
                _toastDialog.ShowDialog(this, message, "确定", null, "", null);
                btnGetValidateCode.Enabled = true;
            }
        }
        #endregion
    }
}
