using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Models.Event;
using Galvivel.Windows.Models.HttpInput.Login;
using Galvivel.Windows.Service.Apis;
using Galvivel.Windows.UICommon.Resources;
using Galvivel.Windows.UICommon.UIFrames.Common;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Galvivel.Windows.UICommon.UIFrames.Forms
{
    public partial class FrmRetrievePassword : Form
    {
        /// <summary>
        /// 程序线程处理对象
        /// </summary>
        private Dispatcher _dispatcher;
        private AppClientType _appClientType;
        private string _appName;
        private string _webAppName;
        private MaskDialog _maskDialog;
        private ToastDialog _toastDialog;
        private FrmVerifyBox verifybox;
        private int _seconds = 60;

        private Regex passwordRegex;

        public FrmRetrievePassword(AppClientType clientType, string appName, string webAppName)
        {
            InitializeComponent();
            this._dispatcher = new Dispatcher(this); //初始化线程
            _appClientType = clientType;
            _appName = appName;
            _webAppName = webAppName;
            _maskDialog = new MaskDialog();
            _toastDialog = new ToastDialog();
            passwordRegex = new Regex(@"^((?=.*[A-Za-z])(?=.*\d)|(?=.*[A-Za-z])(?=.*[!@#$%^&*])|(?=.*\d)(?=.*[!@#$%^&*]))[a-zA-Z0-9!@#$%^&*]{8,16}$");

            this.Icon = ResourceHelper.GetIcon("logo");
            Color btnBack = ResourceHelper.GetColor("color-button-background");
            Color btnHover = ResourceHelper.GetColor("color-button-hover");
            Color btnDisabled = ResourceHelper.GetColor("color-button-disabled");
            Color labelColor = ResourceHelper.GetColor("color-label");
            ResourceHelper.GetColor("color-linkbutton");
            btnChange.BackColorFill = btnBack;
            btnChange.BackColorFocused = btnBack;
            btnChange.BackColorHover = btnHover;
            btnChange.BorderColor = btnBack;
            btnChange.ForeColorDisabled = btnChange.ForeColor;
            btnChange.BackColorDisabled = btnDisabled;
            btnGetValidateCode.ForeColor = labelColor;
            txtUserName.PrefixTextColor = labelColor;
            txtPassword.PrefixTextColor = labelColor;
            txtValidateCode.PrefixTextColor = labelColor;
            txtRePassword.PrefixTextColor = labelColor;
            label1.ForeColor = labelColor;
            EventHelper.NoticeVerifyHumanResult += DoNoticeVerifyHumanResult;
            verifybox = new FrmVerifyBox(VerifyBoxFromType.RetrievePassword, _webAppName, res =>
            {
                if (res != null)
                {
                    if (this.IsDisposed)
                    {
                        return; //如果已释放，不进行任何处理
                    }
                    _dispatcher.Invoke(() =>
                    {
                        if (res.code == "0")
                        {
                            DoSendSmsCode(res.token);
                        }
                        _maskDialog?.Close();
                    });
                }
            });
        }

        private void btnGetValidateCode_Click(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(txtUserName.Text.Trim()))
                {
                    _toastDialog.ShowDialog(this, "请输入手机号");
                    return;
                }
                Regex regex = new Regex(@"^\d{11}$");
                if (!regex.IsMatch(txtUserName.Text.Trim()))
                {
                    _toastDialog.ShowDialog(this, "手机号输入有误");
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
            _maskDialog?.ShowDialog(this, verifybox, 330, 290);
        }

        private void DoNoticeVerifyHumanResult(string form, string code, string token)
        {
            try
            {
                _dispatcher.Invoke(() =>
                {
                    if (form == VerifyBoxFromType.RetrievePassword.ToString().ToLower())
                    {
                        if (code == "0")
                        {
                            DoSendSmsCode(token);
                        }
                        _maskDialog?.Close();
                    }
                });
            }
            catch (Exception ex)
            {
#if DEBUG
                Trace.WriteLine(ex.Message);
#endif
            }
        }

        void DoSendSmsCode(string token)
        {
            btnGetValidateCode.Enabled = false;
            txtValidateCode.Select();
            WebApiResult<VerificationCodeResultModel> result = CommonApi.GetRetrievePasswordValidateCode(txtUserName.Text.Trim(), token);
            if (result != null && result.Success)
            {
                _seconds = 60;
                timer1.Start();
                txtValidateCode.Focus();
            }
            else
            {
                string msg = result == null ? "获取验证码出错" : result.Message;
                _toastDialog.ShowDialog(this, msg);
                btnGetValidateCode.Enabled = true;
            }
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            btnGetValidateCode.Text = $"{_seconds} 秒后重新获取";
            _seconds--;
            if (_seconds < 0)
            {
                _seconds = 60;
                btnGetValidateCode.Text = $"重新获取";
                timer1.Stop();
                btnGetValidateCode.Enabled = true;
            }
        }

        private void btnChange_Click(object sender, EventArgs e)
        {
            string userName = txtUserName.Text.Trim();
            string password = txtPassword.Text.Trim();
            string validateCode = txtValidateCode.Text.Trim();
            string rePassword = txtRePassword.Text.Trim();
            if (string.IsNullOrEmpty(userName))
            {
                _toastDialog.ShowDialog(this, "请输入手机号");
                return;
            }
            Regex regex = new Regex(@"^\d{11}$");
            if (!regex.IsMatch(userName))
            {
                _toastDialog.ShowDialog(this, "手机号输入有误");
                return;
            }
            if (string.IsNullOrEmpty(validateCode))
            {
                _toastDialog.ShowDialog(this, "请输入验证码");
                return;
            }
            if (!passwordRegex.IsMatch(password))
            {
                _toastDialog.ShowDialog(this, "密码不符合规则，请修改后重试!");
                return;
            }
            if (password != rePassword)
            {
                _toastDialog.ShowDialog(this, "两次输入密码不一致，请修改后重试!");
                return;
            }
            WebApiResult<object> result = CommonApi.ResetPassword(userName, password, validateCode);
            if (result != null && result.Success)
            {
                timer1.Stop();
                _toastDialog.ShowDialog(this, "重置密码成功!");
                DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                string msg = result == null ? "重置密码出错" : result.Message;
                _toastDialog.ShowDialog(this, msg);
            }
        }

        private void FrmRetrievePassword_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            EventHelper.NoticeVerifyHumanResult -= DoNoticeVerifyHumanResult;
        }
    }
}
