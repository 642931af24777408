/*
 * Runs the phone-number sign-up dialog: the user requests an SMS code, passes a human-verification
 * box, then submits number, code and password to the register API. A code request is checked
 * locally, then the verify box is shown inside a mask dialog; its result arrives either through
 * the box's callback or through the NoticeVerifyHumanResult event, and both lead to DoSendSmsCode.
 * A successful send starts a one-second timer that counts the resend button down and re-enables
 * it. Registration validates every field in turn, calls the API, and on success closes the form
 * with DialogResult.OK.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Galvivel.Windows.AppBusiness.General;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Models.Event;
using Galvivel.Windows.Models.HttpInput.Login;
using Galvivel.Windows.Service.Apis;
using Galvivel.Windows.Service.Database;
using Galvivel.Windows.UICommon.Resources;
using Galvivel.Windows.UICommon.UIFrames.Common;
using Galvivel.Windows.UIControl;
using Galvivel.Windows.UIControl.Common;

namespace Galvivel.Windows.UICommon.UIFrames.Forms
{
    /// <summary>
    /// 注册
    /// </summary>
    public partial class FrmRegister : Form
    {
        private Dispatcher _dispatcher;
        private AppClientType _appClientType;
        private string _appName;
        private string _webAppName;
        private MaskDialog _maskDialog;
        private ToastDialog _toastDialog;
        private FrmVerifyBox verifybox;
        /// <summary>
        /// Needs 8 to 16 characters drawn only from letters, digits and !@#$%^&amp;*, with at least
        /// two of those three groups present: "abcd1234" passes, "abcdefgh" fails (one group) and
        /// "ab1!" fails (too short).
        /// </summary>
        Regex passwordRegex = new Regex(@"^((?=.*[A-Za-z])(?=.*\d)|(?=.*[A-Za-z])(?=.*[!@#$%^&*])|(?=.*\d)(?=.*[!@#$%^&*]))[a-zA-Z0-9!@#$%^&*]{8,16}$");


        /// <summary>
        /// Countdown value shown on the resend button; reset to 60 on each successful send and when
        /// the countdown ends.
        /// </summary>
        private int _seconds = 60;


        public FrmRegister(AppClientType clientType, string appName,string webAppName)
        {
            InitializeComponent();

            _dispatcher = new Dispatcher(this);
            _appClientType = clientType;
            _appName = appName;
            _webAppName = webAppName;
            _maskDialog = new MaskDialog();
            _toastDialog = new ToastDialog();

            this.Icon = ResourceHelper.GetIcon("logo");
            // Resource colors replace the designer colors, so theme changes belong in the
            // resources.
            Color formButtonColor = ResourceHelper.GetColor("color-button-background");
            Color formButtonHoverColor = ResourceHelper.GetColor("color-button-hover");
            Color formButtonDisabledColor = ResourceHelper.GetColor("color-button-disabled");

            Color formLabelColor = ResourceHelper.GetColor("color-label");
            Color formLinkButtonColor = ResourceHelper.GetColor("color-linkbutton");

            btnRegister.BackColorFill = formButtonColor;
            btnRegister.BackColorFocused = formButtonColor;
            btnRegister.BackColorHover = formButtonHoverColor;
            btnRegister.BorderColor = formButtonColor;
            // Disabled text keeps the normal text color, so only the background from
            // color-button-disabled marks the disabled state.
            btnRegister.ForeColorDisabled = btnRegister.ForeColor;
            btnRegister.BackColorDisabled = formButtonDisabledColor;

            lblService.ForeColor = formLinkButtonColor;
            lblPrivacy.ForeColor = formLinkButtonColor;

            btnGetValidateCode.ForeColor = formLabelColor;

            txtUserName.PrefixTextColor= formLabelColor;
            txtPassword.PrefixTextColor= formLabelColor;
            txtRePassword.PrefixTextColor= formLabelColor;
            txtValidateCode.PrefixTextColor= formLabelColor;
            label1.ForeColor = formLabelColor;


            // This handler is removed again in FrmRegister_FormClosing, so a closed form stops
            // receiving verification results.
            EventHelper.NoticeVerifyHumanResult += DoNoticeVerifyHumanResult;
            // The callback does nothing for a null result or once the form is disposed; otherwise
            // it sends the SMS only when code is "0", and closes the mask dialog whatever the
            // code.
            verifybox = new FrmVerifyBox(VerifyBoxFromType.Signup, _webAppName,result =>
            {
                if (result != null)
                {
                    if (!this.IsDisposed)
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
                }
            });
        }

        /// <summary>
        /// 获取验证码
        /// </summary>
        private void btnGetValidateCode_Click(object sender, EventArgs e)
        {
            try
            {
                // The number is trimmed before both checks, so spaces around it are accepted.
                if(string.IsNullOrEmpty(txtUserName.Text.Trim()))
                {
                    _toastDialog.ShowDialog(this, "请输入手机号", "确定", null, "");
                    return;
                }
                // Exactly 11 digits after trimming: a 10- or 12-digit entry is rejected.
                Regex regex = new Regex("^\\d{11}$");
                if (!regex.IsMatch(txtUserName.Text.Trim()))
                {
                    _toastDialog.ShowDialog(this, "手机号输入有误", "确定", null, "");
                    return;
                }
                ShowVerifyHumanBox();
                txtValidateCode.Focus();
            }
            catch (Exception ex)
            {
                // Exceptions from this handler are written only to the trace output; the user sees
                // no message.
                Trace.WriteLine(ex.Message);
            }
        }

        private void ShowVerifyHumanBox()
        {
            // Shows the verify box at 330 by 290 inside the mask dialog; the mask is closed again
            // when a verification result arrives.
            _maskDialog?.ShowDialog(this, verifybox, 330, 290);
        }

        private void DoNoticeVerifyHumanResult(string form, string code, string token)
        {

            try
            {
                _dispatcher.Invoke(() =>
                {
                    // Only results whose form name equals the lower-cased Signup value, "signup",
                    // belong to this dialog; results for other forms are ignored here.
                    if (form == VerifyBoxFromType.Signup.ToString().ToLower())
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
                // ignored
            }
        }

        private void DoSendSmsCode(string token)
        {
            // Disabling the button before the API call stops a second request while the first is
            // pending; only the failure branch or the timer's end turns it back on.
            btnGetValidateCode.Enabled = false;
            txtValidateCode.Select();
            var sendResult = CommonApi.GetCreateAccountValidateCode(txtUserName.Text.Trim(), token);
            if (sendResult != null && sendResult.Success)
            {
                _seconds = 60;
                timer1.Start();
                txtValidateCode.Focus();
            }
            else
            {
                // A null response gets a fixed message; otherwise the API's own message is shown.
                var msg = sendResult == null ? "获取验证码出错" : sendResult.Message;
                _toastDialog.ShowDialog(this, msg, "确定", null, "");
                btnGetValidateCode.Enabled = true;
            }
        }

        /// <summary>
        /// 定时器
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            // The text shows the value before decrementing: ticks display 60 down to 0, and the
            // tick that shows 0 drops the counter to -1. That tick resets the counter, restores
            // the button and stops the timer, so with the 1000 ms interval the button stays
            // disabled for about 61 seconds.
            btnGetValidateCode.Text = $"{_seconds} 秒后重新获取";
            _seconds--;
            if (_seconds < 0)
            {
                _seconds = 60;
                btnGetValidateCode.Text = "重新获取";
                timer1.Stop();
                btnGetValidateCode.Enabled = true;
            }
        }

        private void lblService_Click(object sender, EventArgs e)
        {
            OpenServiceInBorwser(1);
        }

        private void lblPrivacy_Click(object sender, EventArgs e)
        {
            OpenServiceInBorwser(2);
        }

        /// <summary>
        /// Builds the page address from the client type and opens it with Process.Start: type 1
        /// chooses the first page name in each case, any other value the second.
        /// </summary>
        private void OpenServiceInBorwser(int type)
        {
            var url = "";
            switch (_appClientType)
            {
                case AppClientType.GalvivelDoctorJsb:
                    url = "https://terms.shop-one.example/html/yinsi/" + (type == 1 ? "yfcxy" : "yaofacai") + ".html";
                    break;
                case AppClientType.MelmeliaCustomerPlatform:
                    url = "https://terms.shop-two.example/html/yinsi/" + (type == 1 ? "yunfuxieyi" : "yunfu") + ".html";
                    break;
                case AppClientType.GalvivelSalesman:
                    url = "https://terms.shop-one.example/html/yinsi/" + (type == 1 ? "xiaokeUserAgreement" : "xiaokeyinsi") + ".html";
                    break;
                case AppClientType.GalvivelCustomerPlatform:
                    url = "https://terms.shop-one.example/html/yinsi/privateMall/" + (type == 1 ? "yonghu" : "yinsi") + ".html";
                    break;
                case AppClientType.Doctor120:
                    url = "https://terms.shop-two.example/html/yinsi/" + (type == 1 ? "cloudChamberlainUserAgreement" : "cloudChamberlain") + ".html";
                    break;
                case AppClientType.YJYLZJYLQXFW:
                    url = "https://terms.care-three.example/html/yinsi/oxygentherapy/" + (type == 1 ? "yonghu" : "yinsi") + ".html";
                    break;
                case AppClientType.MelmeliaScreens:
                    url = "https://terms.shop-two.example/html/yinsi/screens/" + (type == 1 ? "yonghu" : "yinsi") + ".html";
                    break;
                case AppClientType.MelmeliaEDC:
                    url = "https://terms.shop-two.example/html/yinsi/edc/" + (type == 1 ? "yonghu" : "yinsi") + ".html";
                    break;
                case AppClientType.IDentiscan:
                    url = "https://terms.shop-two.example/html/yinsi/idcs/" + (type == 1 ? "yonghu" : "yinsi") + ".html";
                    break;
            }

            Process.Start(url);
        }

        private void btnRegister_Click(object sender, EventArgs e)
        {
            string userName = txtUserName.Text.Trim();
            // Both password fields are trimmed before the rule check and the comparison, so
            // surrounding spaces are dropped and never reach the API.
            string password = txtPassword.Text.Trim();
            string smsCode = txtValidateCode.Text.Trim();
            string rePassword = txtRePassword.Text.Trim();

            // Checks run in a fixed order: phone present, phone format, code present, password
            // rule, passwords equal. Only the first failure is reported.
            if (string.IsNullOrEmpty(userName))
            {
                _toastDialog.ShowDialog(this, "请输入手机号", "确定", null, "");
                return;
            }

            Regex regex = new Regex("^\\d{11}$");
            if (!regex.IsMatch(userName))
            {
                _toastDialog.ShowDialog(this, "手机号输入有误", "确定", null, "");
                return;
            }

            if (string.IsNullOrEmpty(smsCode))
            {
                _toastDialog.ShowDialog(this, "请输入验证码", "确定", null, "");
                return;
            }

            if (!passwordRegex.IsMatch(password))
            {
                _toastDialog.ShowDialog(this, "密码不符合规则，请修改后重试!", "确定", null, "");
                return;
            }
            if (password != rePassword)
            {
                _toastDialog.ShowDialog(this, "两次输入密码不一致，请修改后重试!", "确定", null, "");
                return;
            }

            // The SMS code is only checked for presence here; whether it is correct is left to the
            // API.
            var result = CommonApi.Registere(userName, password, smsCode);
            if (result != null && result.Success)
            {
                // Stopping the timer ends any running countdown before the form closes.
                timer1.Stop();
                DbService.GetInstance().SaveLoginBehaviorReport("register");
                _toastDialog.ShowDialog(this, "注册成功!", "确定", null, "");
                // Setting DialogResult before Close lets the caller of ShowDialog see OK and know
                // registration succeeded.
                this.DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                var msg = result == null ? "注册出错" : result.Message;
                _toastDialog.ShowDialog(this, msg, "确定", null, "");
            }
        }

        private void lblService_Click_1(object sender, EventArgs e)
        {
            // The client type comes from AppBaseConfig.Instance, not from the _appClientType
            // passed to the constructor.
            LoginBusiness.OpenServiceInBorwser(AppBaseConfig.Instance.ClientType, 1);
        }

        private void lblPrivacy_Click_1(object sender, EventArgs e)
        {
            LoginBusiness.OpenServiceInBorwser(AppBaseConfig.Instance.ClientType, 2);
        }

        private void FrmRegister_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Removes the handler added in the constructor, so verification results arriving after
            // closing do not reach this form's dispatcher or controls.
            EventHelper.NoticeVerifyHumanResult -= DoNoticeVerifyHumanResult;
        }
    }
}
