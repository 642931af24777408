/*
 * A dialog that binds a phone number to the account given by the union ID passed in, and returns
 * the resulting login data through LoginModel with DialogResult.OK. Clicking the send-code button
 * checks the number, then opens a human-verification box inside a mask dialog. When verification
 * passes, either through the box's callback or through the NoticeVerifyHumanResult event,
 * DoSendSmsCode requests an SMS code with the returned token and starts a 60-second countdown on
 * timer1. Clicking bind checks the number and code again, then calls BindPhone. If the server
 * answers "0011", the user is asked to confirm and BindPhoneConfirm is called.
 */
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common.Winform;
using Galvivel.Windows.Models.Event;
using Galvivel.Windows.Service.Apis;
using Galvivel.Windows.UICommon.Resources;
using Galvivel.Windows.UICommon.UIFrames.Common;
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Galvivel.Windows.Models.ApiModels.MiddlePlatform;

namespace Galvivel.Windows.UICommon.UIFrames.Forms
{
    public class FrmBindPhone : Form
    {
        private Dispatcher _dispatcher = null;
        private AppClientType _appClientType;
        private string _appName;
        private string _webAppName;

        private MaskDialog _maskDialog = null;
        private ToastDialog _toastDialog = null;
        private FrmVerifyBox verifybox = null;
        /// <summary>
        /// Seconds left in the resend countdown shown on the send-code button; set back to 60 on
        /// each successful send and when the countdown ends.
        /// </summary>
        private int _seconds = 60;
        private string _unionID;
        /// <summary>
        /// Assigned only after a successful bind or confirm call, just before the form closes with
        /// DialogResult.OK.
        /// </summary>
        public LoginViewModel LoginModel { get; set; }

        private System.ComponentModel.IContainer components = null;
        private Galvivel.Windows.UIControl.LInputBox txtUserName;
        private Galvivel.Windows.UIControl.LInputBox txtValidateCode;
        private Galvivel.Windows.UIControl.LPanel lPanel1;
        private Galvivel.Windows.UIControl.LButton btnBind;
        private Galvivel.Windows.UIControl.LButton btnGetValidateCode;
        private System.Windows.Forms.Timer timer1;

        public FrmBindPhone(AppClientType clientType, string appName, string webAppName, string unionID)
        {
            InitializeComponent();

            // Both verification paths run their result handling through this dispatcher, so
            // control updates happen via its Invoke.
            _dispatcher = new Dispatcher(this);
            _appClientType = clientType;
            this._appName = appName;
            this._webAppName = webAppName;
            this._maskDialog = new MaskDialog();
            this._toastDialog = new ToastDialog();
            this._unionID = unionID;


            this.Icon = ResourceHelper.GetIcon("logo");
            Color buttonbackcolor = ResourceHelper.GetColor("color-button-background");
            Color buttonhovercolor = ResourceHelper.GetColor("color-button-hover");
            Color buttondisabledcolor = ResourceHelper.GetColor("color-button-disabled");
            Color labelcolor = ResourceHelper.GetColor("color-label");
            Color linkButtonColor = ResourceHelper.GetColor("color-linkbutton");
            btnBind.BackColorFill = buttonbackcolor;
            btnBind.BackColorFocused = buttonbackcolor;
            btnBind.BackColorHover = buttonhovercolor;
            btnBind.BorderColor = buttonbackcolor;
            btnBind.ForeColorDisabled = btnBind.ForeColor;
            btnBind.BackColorDisabled = buttondisabledcolor;
            btnGetValidateCode.ForeColor = labelcolor;

            txtUserName.PrefixTextColor = labelcolor;
            txtValidateCode.PrefixTextColor = labelcolor;

            // Removed again in FrmBindPhone_FormClosing; the handler acts only on results whose
            // form name matches BindPhone.
            EventHelper.NoticeVerifyHumanResult += DoNoticeVerifyHumanResult;

            // Built once and reused on every send-code click. Null results and results that arrive
            // after the form is disposed are ignored. Code "0" means verification passed; the mask
            // is closed whether or not it passed.
            verifybox = new FrmVerifyBox(VerifyBoxFromType.BindPhone, _webAppName, (result) =>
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
        }

        /// <summary>
        /// 获取验证码按钮
        /// </summary>
        private void btnGetValidateCode_Click(object sender, EventArgs e)
        {
            try
            {
                if (String.IsNullOrEmpty(txtUserName.Text.Trim()))
                {
                    _toastDialog.ShowDialog(this, "请输入手机号", "确定", null, "");
                    return;
                }

                // Exactly 11 digits after trimming: "13800138000" passes, while 10 or 12 digits or
                // an inner space fail.
                var regex = new Regex(@"^\d{11}$");
                if (!regex.IsMatch(txtUserName.Text.Trim()))
                {
                    _toastDialog.ShowDialog(this, "手机号输入有误", "确定", null, "");
                    return;
                }

                // No SMS is requested here; DoSendSmsCode runs only after the verification box
                // reports success.
                this.ShowVerifyHumanBox();
                txtValidateCode.Focus();

            }
            catch (Exception ex)
            {
                // Errors are only traced; the user sees no message.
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
                    // Compares against the lower-cased enum name, e.g. "bindphone", so results
                    // meant for other forms are skipped.
                    if (form == VerifyBoxFromType.BindPhone.ToString().ToLower())
                    {
                        if (code == "0")
                        {
                            this.DoSendSmsCode(token);
                        }
                        _maskDialog?.Close();
                    }
                });
            }
            catch (Exception ex)
            {

            }
        }

        private void DoSendSmsCode(string token)
        {
            // Disabled before the request so it can't be clicked again while the request runs; it
            // is enabled again on failure or when the countdown ends.
            btnGetValidateCode.Enabled = false;
            txtValidateCode.Select();
            ////// 调用获取验证码接口
            var result = CommonApi.GetBindPhoneValidateCode(txtUserName.Text.Trim(), token);
            if (result != null && result.Success)
            {
                _seconds = 60;
                timer1.Start();
                this.txtValidateCode.Focus();
            }
            else
            {
                // A null result gets a fixed fallback text; otherwise the server's message is
                // shown.
                string msg = (result == null ? "获取验证码出错" : result.Message);
                _toastDialog.ShowDialog(this, msg, "确定", null, "");
                btnGetValidateCode.Enabled = true;
            }
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // The text is shown before the decrement. Starting at 60, ticks show 60 down to 1; on
            // the 61st tick 0 is written, _seconds drops to -1, and the reset below replaces the
            // text at once. At a 1000 ms interval this is about 61 seconds.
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

        private void btnBind_Click(object sender, EventArgs e)
        {
            var phoneNumber = txtUserName.Text.Trim();
            var code = txtValidateCode.Text.Trim();
            if (String.IsNullOrEmpty(phoneNumber))
            {
                _toastDialog.ShowDialog(this, "请输入手机号", "确定", null, "");
                return;
            }
            var regex = new Regex(@"^\d{11}$");
            if (!regex.IsMatch(phoneNumber))
            {
                _toastDialog.ShowDialog(this, "手机号输入有误", "确定", null, "");
                return;
            }
            if (String.IsNullOrEmpty(code))
            {
                _toastDialog.ShowDialog(this, "请输入验证码", "确定", null, "");
                return;
            }

            ////// 调用绑定手机号接口
            var result = CommonApi.BindPhone(phoneNumber, code, _unionID);
            if (result != null && result.Success)
            {
                // Stopped before closing so no further ticks touch the button.
                this.timer1.Stop();
                LoginModel = result.InnerData;
                _toastDialog.ShowDialog(this, "绑定成功!", "确定", null, "");
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                if (result?.InnerData?.code == "0011")//出现不建议绑定，询问客户，点击继续，再次调接口
                {
                    // dialogRes is 1 if the user pressed OK and 0 otherwise. The confirm call is
                    // made in both cases, and only a successful reply sets LoginModel and closes
                    // the form. If the reply fails, nothing is shown and the dialog stays open.
                    var dialogRes = MessageBoxEx.Show(result.Message, "信息确认", MessageBoxButtons.OKCancel) == DialogResult.OK ? 1 : 0;
                    var resultpop = CommonApi.BindPhoneConfirm(phoneNumber, code, _unionID,dialogRes);
                    if (resultpop != null && resultpop.Success)
                    {
                        LoginModel = resultpop.InnerData;
                        DialogResult = DialogResult.OK;
                        Close();
                    }
                }
                else
                {
                    string msg = (result == null ? "绑定手机号出错" : result.Message);
                    _toastDialog.ShowDialog(this, msg, "确定", null, "");
                }                
            }
        }

        private void FrmBindPhone_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Detaches the handler so verification results no longer reach this form after it
            // closes.
            EventHelper.NoticeVerifyHumanResult -= DoNoticeVerifyHumanResult;
        }

        protected override void Dispose(bool disposing)
        {
            // components owns timer1, so disposing it also disposes the timer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls, sets input limits of 11 and 6 characters and the 1000
        /// ms timer interval, and wires the Click, Tick and FormClosing handlers. The constructor
        /// calls it first, because it styles these controls right after.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtUserName = new Galvivel.Windows.UIControl.LInputBox();
            this.txtValidateCode = new Galvivel.Windows.UIControl.LInputBox();
            this.lPanel1 = new Galvivel.Windows.UIControl.LPanel();
            this.btnGetValidateCode = new Galvivel.Windows.UIControl.LButton();
            this.btnBind = new Galvivel.Windows.UIControl.LButton();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.lPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtUserName
            // 
            this.txtUserName.AnimateReadOnly = false;
            this.txtUserName.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.txtUserName.BorderColor = System.Drawing.Color.Gray;
            this.txtUserName.BorderType = Galvivel.Windows.UIControl.TextBoxBorderType.Default;
            this.txtUserName.BoxBackColor = System.Drawing.Color.White;
            this.txtUserName.BoxBackColorDisabled = System.Drawing.Color.Empty;
            this.txtUserName.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtUserName.Depth = 0;
            this.txtUserName.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.txtUserName.HideSelection = true;
            this.txtUserName.Hint = "请输入手机号";
            this.txtUserName.HintTextColor = System.Drawing.Color.Silver;
            this.txtUserName.Location = new System.Drawing.Point(32, 24);
            this.txtUserName.Margin = new System.Windows.Forms.Padding(2);
            this.txtUserName.MaxLength = 11;
            this.txtUserName.MouseState = Galvivel.Windows.UIControl.Common.MouseState.OUT;
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.PasswordChar = '\0';
            this.txtUserName.PrefixText = "手  机  号    ";
            this.txtUserName.PrefixTextColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.txtUserName.PrefixTextColorDisabled = System.Drawing.Color.Silver;
            this.txtUserName.ReadOnly = false;
            this.txtUserName.SelectedText = "";
            this.txtUserName.SelectionLength = 0;
            this.txtUserName.SelectionStart = 0;
            this.txtUserName.ShortcutsEnabled = true;
            this.txtUserName.Size = new System.Drawing.Size(382, 48);
            this.txtUserName.TabIndex = 16;
            this.txtUserName.TabStop = false;
            this.txtUserName.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtUserName.TextColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.txtUserName.TextColorDisabled = System.Drawing.Color.FromArgb(224, 224, 224);
            this.txtUserName.UseSystemPasswordChar = false;
            // 
            // txtValidateCode
            // 
            this.txtValidateCode.AnimateReadOnly = false;
            this.txtValidateCode.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.txtValidateCode.BorderColor = System.Drawing.Color.Gray;
            this.txtValidateCode.BorderType = Galvivel.Windows.UIControl.TextBoxBorderType.Default;
            this.txtValidateCode.BoxBackColor = System.Drawing.Color.White;
            this.txtValidateCode.BoxBackColorDisabled = System.Drawing.Color.Empty;
            this.txtValidateCode.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtValidateCode.Depth = 0;
            this.txtValidateCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.txtValidateCode.HideSelection = true;
            this.txtValidateCode.Hint = "请输入验证码";
            this.txtValidateCode.HintTextColor = System.Drawing.Color.Silver;
            this.txtValidateCode.Location = new System.Drawing.Point(32, 81);
            this.txtValidateCode.Margin = new System.Windows.Forms.Padding(2);
            this.txtValidateCode.MaxLength = 6;
            this.txtValidateCode.MouseState = Galvivel.Windows.UIControl.Common.MouseState.OUT;
            this.txtValidateCode.Name = "txtValidateCode";
            this.txtValidateCode.PasswordChar = '\0';
            this.txtValidateCode.PrefixText = "验  证  码    ";
            this.txtValidateCode.PrefixTextColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.txtValidateCode.PrefixTextColorDisabled = System.Drawing.Color.Silver;
            this.txtValidateCode.ReadOnly = false;
            this.txtValidateCode.SelectedText = "";
            this.txtValidateCode.SelectionLength = 0;
            this.txtValidateCode.SelectionStart = 0;
            this.txtValidateCode.ShortcutsEnabled = true;
            this.txtValidateCode.Size = new System.Drawing.Size(382, 48);
            this.txtValidateCode.TabIndex = 20;
            this.txtValidateCode.TabStop = false;
            this.txtValidateCode.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtValidateCode.TextColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.txtValidateCode.TextColorDisabled = System.Drawing.Color.FromArgb(224, 224, 224);
            this.txtValidateCode.UseSystemPasswordChar = false;
            // 
            // lPanel1
            // 
            this.lPanel1.BackColor = System.Drawing.Color.White;
            this.lPanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lPanel1.Controls.Add(this.btnGetValidateCode);
            this.lPanel1.Controls.Add(this.btnBind);
            this.lPanel1.Controls.Add(this.txtUserName);
            this.lPanel1.Controls.Add(this.txtValidateCode);
            this.lPanel1.Depth = 0;
            this.lPanel1.Location = new System.Drawing.Point(11, 12);
            this.lPanel1.Margin = new System.Windows.Forms.Padding(10);
            this.lPanel1.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.lPanel1.Name = "lPanel1";
            this.lPanel1.Size = new System.Drawing.Size(440, 263);
            this.lPanel1.TabIndex = 21;
            // 
            // btnGetValidateCode
            // 
            this.btnGetValidateCode.AutoSize = false;
            this.btnGetValidateCode.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnGetValidateCode.BackColorDisabled = System.Drawing.Color.Empty;
            this.btnGetValidateCode.BackColorFill = System.Drawing.Color.Transparent;
            this.btnGetValidateCode.BackColorFocused = System.Drawing.Color.Transparent;
            this.btnGetValidateCode.BackColorHover = System.Drawing.Color.Transparent;
            this.btnGetValidateCode.BorderColor = System.Drawing.Color.Empty;
            this.btnGetValidateCode.Depth = 0;
            this.btnGetValidateCode.DrawShadows = false;
            this.btnGetValidateCode.Font = new System.Drawing.Font("HarmonyOS Sans SC", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.btnGetValidateCode.FontType = Galvivel.Windows.UIControl.Common.FontManage.fontType.Caption;
            this.btnGetValidateCode.ForeColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.btnGetValidateCode.ForeColorDisabled = System.Drawing.Color.Silver;
            this.btnGetValidateCode.ForeColorHover = System.Drawing.Color.FromArgb(157, 180, 206);
            this.btnGetValidateCode.Icon = null;
            this.btnGetValidateCode.Location = new System.Drawing.Point(258, 33);
            this.btnGetValidateCode.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.btnGetValidateCode.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.btnGetValidateCode.Name = "btnGetValidateCode";
            this.btnGetValidateCode.Radius = 10F;
            this.btnGetValidateCode.Size = new System.Drawing.Size(147, 30);
            this.btnGetValidateCode.TabIndex = 26;
            this.btnGetValidateCode.Text = "发送验证码";
            this.btnGetValidateCode.Type = Galvivel.Windows.UIControl.LButton.GalvivelButtonType.Text;
            this.btnGetValidateCode.UseVisualStyleBackColor = true;
            this.btnGetValidateCode.Click += new System.EventHandler(this.btnGetValidateCode_Click);
            // 
            // btnBind
            // 
            this.btnBind.AutoSize = false;
            this.btnBind.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnBind.BackColorDisabled = System.Drawing.Color.Empty;
            this.btnBind.BackColorFill = System.Drawing.Color.FromArgb(255, 128, 128);
            this.btnBind.BackColorFocused = System.Drawing.Color.FromArgb(134, 206, 255);
            this.btnBind.BackColorHover = System.Drawing.Color.FromArgb(134, 206, 255);
            this.btnBind.BorderColor = System.Drawing.Color.FromArgb(134, 206, 255);
            this.btnBind.Depth = 0;
            this.btnBind.DrawShadows = false;
            this.btnBind.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBind.Font = new System.Drawing.Font("HarmonyOS Sans SC", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.btnBind.FontType = Galvivel.Windows.UIControl.Common.FontManage.fontType.Caption;
            this.btnBind.ForeColor = System.Drawing.Color.White;
            this.btnBind.ForeColorDisabled = System.Drawing.Color.FromArgb(173, 178, 181);
            this.btnBind.ForeColorHover = System.Drawing.Color.White;
            this.btnBind.Icon = null;
            this.btnBind.Location = new System.Drawing.Point(50, 153);
            this.btnBind.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.btnBind.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.btnBind.Name = "btnBind";
            this.btnBind.Radius = 20F;
            this.btnBind.Size = new System.Drawing.Size(360, 40);
            this.btnBind.TabIndex = 25;
            this.btnBind.Text = "绑定";
            this.btnBind.Type = Galvivel.Windows.UIControl.LButton.GalvivelButtonType.Contained;
            this.btnBind.UseVisualStyleBackColor = true;
            this.btnBind.Click += new System.EventHandler(this.btnBind_Click);
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // FrmBindPhone
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(460, 287);
            this.Controls.Add(this.lPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmBindPhone";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "绑定手机号";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmBindPhone_FormClosing);
            this.lPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
