/*
 * Shows a borderless login window for the cloud consulting room and signs the user in. The
 * constructor prefills account, clinic name, remember flag and a decrypted saved password from
 * userInfo.json. DoLogin is reached from the login button or from Enter in the password box. It
 * validates input, then either checks an offline login record when there is no network, or calls
 * the login API, stops on weak passwords and on clocks more than ten minutes off server time,
 * saves the credentials and sets DialogResult to OK. Its own close-button drawing, hit-testing and
 * mouse dragging stand in for the absent window frame.
 */
using Galvivel.Windows.Models;
using Galvivel.Windows.AppBusiness.General;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.BaseModel.General;
using Galvivel.Windows.BaseModel.GalvivelWindows;
using Galvivel.Windows.Common;
using Galvivel.Windows.Common.Helper;
using Galvivel.Windows.Common.Winform;
using Galvivel.Windows.Contract.Models.LocalModel;
using Galvivel.Windows.Models.ApiModels.MiddlePlatform;
using Galvivel.Windows.Service.Apis;
using Galvivel.Windows.Service.Database;
using Galvivel.Windows.Service.Network;
using Galvivel.Windows.UICommon.Properties;
using Galvivel.Windows.UICommon.UIFrames.Common;
using Galvivel.Windows.UIControl;
using Galvivel.Windows.UIControl.Common;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Galvivel.Windows.UICommon.UIFrames.Forms
{
    /// <summary>
    /// Login dialog whose result is reported through DialogResult; it paints its own close "X"
    /// because FormBorderStyle is None.
    /// </summary>
    public class FrmCloudConsultingRoomLogin : Form, IWindowUseBrower
    {
        /// <summary>
        /// Client-area hit box of the painted close button, rebuilt on every resize so it stays
        /// pinned to the top-right corner.
        /// </summary>
        private Rectangle _closeButtonRect;
        private ToastDialog _toastDialog;
        private Dispatcher _dispatcher;
        private AppClientType _appClientType;
        private string _appName;
        private string _webAppName;
        /// <summary>
        /// Negated client position of the press point, added to the screen cursor position while
        /// dragging.
        /// </summary>
        private Point _mouseOff;
        /// <summary>
        /// True between a left-button press and release on the form background; gates dragging in
        /// MouseMove.
        /// </summary>
        private bool _leftFlag;

        private System.ComponentModel.IContainer components = null;
        private LInputBox txtUserName;
        private LCheckbox cbRememberPassword;
        private LButton btnLogin;
        private LInputBox txtPassword;
        private PictureBox pictureBox1;
        private Label lblErrorMessage;
        private PictureBox pictureBox2;
        private Label label1;
        private Label lbOrg;
        private LLabel lblRetrievePassword;
        private Label lblUserIcon;
        private Label lblPwdIcon;
        private Label lblEyeToggle;

        public FrmCloudConsultingRoomLogin(AppClientType clientType, string appName, string webAppName)
        {
            InitializeComponent();
            // Double buffering plus UserPaint avoids flicker when the background image and the
            // close glyph repaint; ResizeRedraw repaints the whole client area on resize.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            UpdateStyles();
            // Must follow InitializeComponent so ClientSize is the designed 1087 width: the box
            // starts at X 1047, Y 10, 30 by 30.
            _closeButtonRect = new Rectangle(ClientSize.Width - 40, 10, 30, 30);
            _toastDialog = new ToastDialog();
            _dispatcher = new Dispatcher(this);
            _appClientType = clientType;
            _appName = appName;
            _webAppName = webAppName;
            var info = CommonUtils.ReadConfig<SuperDogInfoModel>("userInfo.json");
            if (info != null)
            {
                // Pwd is saved empty when "remember" was off, so the password box is filled only
                // for remembered logins.
                if (!string.IsNullOrEmpty(info.Pwd))
                {
                    txtPassword.Text = EncriptUtil.XorDecrypt(info.Pwd);
                }
                cbRememberPassword.Checked = info.Remember;
                this.lbOrg.Text = info.Clinic;
                this.txtUserName.Text = info.Name;
            }
        }
        /// <summary>
        /// 鼠标按下事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmCloudConsultingRoomLogin_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Example: a press at client (100, 50) with the cursor at screen (600, 400) later
                // yields Location (500, 350), keeping the grabbed point under the cursor.
                _mouseOff = new Point(-e.X, -e.Y);
                _leftFlag = true;
            }
        }
        /// <summary>
        /// 鼠标放开事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmCloudConsultingRoomLogin_MouseUp(object sender, MouseEventArgs e)
        {
            if (_leftFlag)
            {
                _leftFlag = false;
            }
        }
        /// <summary>
        /// 鼠标拖动窗体事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmCloudConsultingRoomLogin_MouseMove(object sender, MouseEventArgs e)
        {
            if (_leftFlag)
            {
                Point mouseSet = Control.MousePosition;
                mouseSet.Offset(_mouseOff.X, _mouseOff.Y);
                Location = mouseSet;
            }
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Graphics g = e.Graphics;

            using (Pen pen = new Pen(Color.White, 2))
            {
                // The two diagonals are inset 6 px from each corner; at width 1087 the first runs
                // from (1053, 16) to (1071, 34).
                g.DrawLine(pen, _closeButtonRect.Left + 6, _closeButtonRect.Top + 6,
                           _closeButtonRect.Right - 6, _closeButtonRect.Bottom - 6);
                g.DrawLine(pen, _closeButtonRect.Left + 6, _closeButtonRect.Bottom - 6,
                           _closeButtonRect.Right - 6, _closeButtonRect.Top + 6);
            }
        }
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            // Clicks on child controls raise their own events, so only clicks on the bare form
            // area can reach this test.
            if (_closeButtonRect.Contains(e.Location))
            {
                this.Close();
            }
        }
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            _closeButtonRect = new Rectangle(ClientSize.Width - 40, 10, 30, 30);
            Invalidate();
        }
        private void FrmCloudConsultingRoomLogin_Load(object sender, EventArgs e)
        {
            this.BringToFront();
            //拷贝升级包临时目录程序文件
            LoginBusiness.CopyUpdateProgramFiles();
        }
        private void btnLogin_Click(object sender, EventArgs e)
        {
            this.lblErrorMessage.Text = "";
            DoLogin();
        }
        private void lblEyeToggle_Click(object sender, EventArgs e)
        {
            try
            {
                // Switches between masked '*' and '\0', which shows the text as typed.
                if (this.txtPassword.PasswordChar == '*')
                {
                    this.txtPassword.PasswordChar = '\0';
                }
                else
                {
                    this.txtPassword.PasswordChar = '*';
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        private void txtPassword_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the password box runs the same path as the login button.
            if (e.KeyCode == Keys.Return)
            {
                DoLogin();
            }
        }

        private void lblRetrievePassword_Click(object sender, EventArgs e)
        {
            FrmRetrievePassword frm = new FrmRetrievePassword(_appClientType, _appName, _webAppName);
            frm.ShowDialog();
        }
        /// <summary>
        /// Each failure path writes to lblErrorMessage or shows a toast and returns, leaving
        /// DialogResult unset so the dialog stays open.
        /// </summary>
        private void DoLogin()
        {
            this.lblErrorMessage.Text = "";
            // Both fields are checked after trimming, so whitespace-only input counts as empty.
            if (string.IsNullOrEmpty(this.txtUserName.Text.Trim()))
            {
                this.lblErrorMessage.Text = "请输入手机号/账号";
                return;
            }
            if (string.IsNullOrEmpty(this.txtPassword.Text.Trim()))
            {
                this.lblErrorMessage.Text = "请输入密码";
                return;
            }

            LoginInput input = new LoginInput()
            {
                userName = this.txtUserName.Text.Trim(),
                password = this.txtPassword.Text.Trim()
            };
            ShowMessage("登录中，请稍后...");
            // Offline branch: login is possible only when a previous online login left offline
            // data in the local database.
            if (!NetStatusService.GetInstance().IsConnected)
            {
                //离线登录
                var offlineData = DbService.GetInstance().QueryOfflineData();
                if (string.IsNullOrEmpty(offlineData))
                {
                    this.lblErrorMessage.Text = "首次登录必须联网登录";
                    return;
                }
                var offlineLoginRet = DbService.GetInstance().OfflineLogin(input.userName, input.password);
                // Connectivity is read again after the database calls, so the offline prompt
                // appears only if the network is still down.
                var networkOk = NetStatusService.GetInstance().IsConnected;

                if (!string.IsNullOrEmpty(offlineData) && offlineLoginRet && !networkOk
                    && MessageBoxEx.Show("系统检查您已断网，是否离线登录？", "温馨提示", MessageBoxButtons.OKCancel) == DialogResult.OK)
                {
                    AppBaseConfig.Instance.OfflineLogin = true;
                    this.DialogResult = DialogResult.OK;
                }
                this.lblErrorMessage.Text = "登录失败，请稍后重试";
                return;
            }

            // loginCode is never set in the initializer above, so the API receives that member's
            // default value.
            var loginRet = CommonApi.SmsDoLogin(AppBaseConfig.Instance.ClientType, input.userName, input.password,input.loginCode, 1);
            if (loginRet == null)
            {
                ShowMessage("登录出错,请稍后重试...");
                return;
            }
            else if (loginRet != null && !loginRet.Success)
            {
                ShowMessage(loginRet.Message);
                return;
            }
            else {
                this.lblErrorMessage.Text = "";
            }
            // A weak-password flag stops the login and, on confirmation, opens the
            // retrieve-password dialog instead.
            if (loginRet.InnerData?.isWeakPassword == "1") //弱密码
            {
                _dispatcher.Invoke(() => {
                    _toastDialog.ShowDialog(this,"您的密码过于简单，请重设后再登录","确认", () => {
                        FrmRetrievePassword frm = new FrmRetrievePassword(_appClientType, _appName, _webAppName);
                        frm.ShowDialog();
                    });
                });
                return;
            }
            var serverTime = CommonApi.QueryServerUnixTimestamp();
            if(serverTime != null && serverTime.Success)
            {
                var localTime = ModelUtils.ConvertToUnixMillisecondTimestamp<long>(DateTime.Now);
                // Difference in milliseconds against a 10-minute limit: local 1,000,000,700,000
                // against server 1,000,000,000,000 gives 700,000 and is rejected.
                if(Math.Abs(localTime - (long)serverTime.InnerData) > 600000L)
                {
                    _toastDialog.ShowDialog(this, "当前设备的时间误差过大，请先修正系统时间!", "确认");
                    return;
                }
            }
            else
            {
                _toastDialog.ShowDialog(this, "网络异常，获取服务器时间失败，请重试!", "确认");
                return;
            }
            //保存离线登录数据
            bool rememberPwd = this.cbRememberPassword.Checked;
            // The database receives the trimmed name and password, while userInfo.json below
            // stores the box text as typed.
            DbService.GetInstance().SaveUserLogin(input.userName, input.password, rememberPwd);

            var loginCache = new SuperDogInfoModel()
            {
                CaId = loginRet.InnerData?.id,
                Name = this.txtUserName.Text,
                Clinic = this.lbOrg.Text,
                Remember = rememberPwd,
                Pwd = (rememberPwd ? EncriptUtil.XorEncrypt(this.txtPassword.Text) : string.Empty)
            };
            CommonUtils.SaveConfig<SuperDogInfoModel>("userInfo.json", loginCache);
            // Global login state is set before AppLogin fires, so handlers of that event can read
            // it.
            AppBaseConfig.Instance.LoginInfo = loginRet.InnerData?.MapTo<LoginViewModel, LoginInfoModel>();
            AppEvent.AppLogin?.Invoke(1, true, "");

            // For a form shown with ShowDialog, setting DialogResult closes it and returns OK to
            // the caller.
            this.DialogResult = DialogResult.OK;
        }
        private void ShowMessage(string text) {
            try
            {
                // Invoke runs the label update on the form's UI thread; failures such as a missing
                // window handle are only traced.
                this.Invoke(new System.Action(() => {
                    this.lblErrorMessage.Text = text;
                }));
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }
        public void CloseWindow()
        {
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
        /// Designer layout. Account input is capped at 11 characters and the password at 16.
        /// Controls added first are highest in z-order, so the eye toggle and both icons sit above
        /// the input boxes they overlap.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmCloudConsultingRoomLogin));
            this.txtPassword = new LInputBox();
            this.btnLogin = new LButton();
            this.cbRememberPassword = new LCheckbox();
            this.txtUserName = new LInputBox();
            this.pictureBox1 = new PictureBox();
            this.lblErrorMessage = new Label();
            this.pictureBox2 = new PictureBox();
            this.label1 = new Label();
            this.lbOrg = new Label();
            this.lblRetrievePassword = new LLabel();
            this.lblUserIcon = new Label();
            this.lblPwdIcon = new Label();
            this.lblEyeToggle = new Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
            // 
            // txtPassword
            // 
            this.txtPassword.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.txtPassword.AnimateReadOnly = false;
            this.txtPassword.BackgroundImageLayout = ImageLayout.None;
            this.txtPassword.BorderColor = Color.Gray;
            this.txtPassword.BorderType = TextBoxBorderType.Default;
            this.txtPassword.BoxBackColor = Color.White;
            this.txtPassword.BoxBackColorDisabled = Color.Empty;
            this.txtPassword.CharacterCasing = CharacterCasing.Normal;
            this.txtPassword.Depth = 0;
            this.txtPassword.Font = new Font("Microsoft Sans Serif", 16F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.txtPassword.HideSelection = true;
            this.txtPassword.Hint = "请输入密码";
            this.txtPassword.HintTextColor = Color.Silver;
            this.txtPassword.Location = new Point(373, 355);
            this.txtPassword.Margin = new Padding(3, 2, 3, 2);
            this.txtPassword.MaxLength = 16;
            this.txtPassword.MouseState = MouseState.OUT;
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.PrefixText = "密码";
            this.txtPassword.PrefixTextColor = Color.FromArgb(48, 48, 48);
            this.txtPassword.PrefixTextColorDisabled = Color.Silver;
            this.txtPassword.ReadOnly = false;
            this.txtPassword.SelectedText = "";
            this.txtPassword.SelectionLength = 0;
            this.txtPassword.SelectionStart = 0;
            this.txtPassword.ShortcutsEnabled = true;
            this.txtPassword.Size = new Size(339, 48);
            this.txtPassword.TabIndex = 1;
            this.txtPassword.TabStop = false;
            this.txtPassword.TextAlign = HorizontalAlignment.Left;
            this.txtPassword.TextColor = Color.FromArgb(48, 48, 48);
            this.txtPassword.TextColorDisabled = Color.FromArgb(224, 224, 224);
            this.txtPassword.UseSystemPasswordChar = true;
            this.txtPassword.KeyDown += new KeyEventHandler(this.txtPassword_KeyDown);
            // 
            // btnLogin
            // 
            this.btnLogin.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.btnLogin.AutoSize = false;
            this.btnLogin.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.btnLogin.BackColorDisabled = Color.FromArgb(150, 150, 150);
            this.btnLogin.BackColorFill = Color.FromArgb(78, 193, 212);
            this.btnLogin.BackColorFocused = Color.FromArgb(58, 173, 192);
            this.btnLogin.BackColorHover = Color.FromArgb(68, 183, 202);
            this.btnLogin.BackgroudEndColor = Color.FromArgb(154, 101, 31);
            this.btnLogin.BackgroudLinearGradientMode = LinearGradientMode.Horizontal;
            this.btnLogin.BackgroudStartColor = Color.FromArgb(237, 205, 160);
            this.btnLogin.BorderColor = Color.FromArgb(58, 173, 192);
            this.btnLogin.Depth = 0;
            this.btnLogin.Font = new Font("HarmonyOS Sans SC", 24F, FontStyle.Bold, GraphicsUnit.Pixel);
            this.btnLogin.FontType = Galvivel.Windows.UIControl.Common.FontManage.fontType.H5;
            this.btnLogin.ForeColor = Color.White;
            this.btnLogin.ForeColorDisabled = Color.FromArgb(173, 178, 181);
            this.btnLogin.ForeColorHover = Color.White;
            this.btnLogin.Icon = null;
            this.btnLogin.LinearGradientbackgroud = false;
            this.btnLogin.Location = new Point(373, 481);
            this.btnLogin.Margin = new Padding(3, 4, 3, 4);
            this.btnLogin.MouseState = MouseState.HOVER;
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Radius = 8F;
            this.btnLogin.Size = new Size(339, 45);
            this.btnLogin.TabIndex = 4;
            this.btnLogin.Text = "登录";
            this.btnLogin.Type = LButton.GalvivelButtonType.Contained;
            this.btnLogin.UseVisualStyleBackColor = false;
            this.btnLogin.Click += new EventHandler(this.btnLogin_Click);
            // 
            // cbRememberPassword
            // 
            this.cbRememberPassword.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.cbRememberPassword.AutoSize = true;
            this.cbRememberPassword.BackColor = Color.Transparent;
            this.cbRememberPassword.Depth = 0;
            this.cbRememberPassword.FlatStyle = FlatStyle.System;
            this.cbRememberPassword.ForeColor = Color.White;
            this.cbRememberPassword.ForeColorDisabled = Color.Empty;
            this.cbRememberPassword.Location = new Point(373, 423);
            this.cbRememberPassword.Margin = new Padding(0);
            this.cbRememberPassword.MouseLocation = new Point(-1, -1);
            this.cbRememberPassword.MouseState = MouseState.HOVER;
            this.cbRememberPassword.Name = "cbRememberPassword";
            this.cbRememberPassword.ReadOnly = false;
            this.cbRememberPassword.Ripple = true;
            this.cbRememberPassword.Size = new Size(99, 37);
            this.cbRememberPassword.TabIndex = 2;
            this.cbRememberPassword.Text = "记住密码";
            this.cbRememberPassword.TextColor = Color.White;
            this.cbRememberPassword.TextColorDisabled = Color.Empty;
            this.cbRememberPassword.UseVisualStyleBackColor = false;
            // 
            // txtUserName
            // 
            this.txtUserName.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.txtUserName.AnimateReadOnly = true;
            this.txtUserName.BackgroundImageLayout = ImageLayout.None;
            this.txtUserName.BorderColor = Color.Gray;
            this.txtUserName.BorderType = TextBoxBorderType.Default;
            this.txtUserName.BoxBackColor = Color.White;
            this.txtUserName.BoxBackColorDisabled = Color.Empty;
            this.txtUserName.CharacterCasing = CharacterCasing.Normal;
            this.txtUserName.Depth = 0;
            this.txtUserName.Font = new Font("Microsoft Sans Serif", 16F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.txtUserName.HideSelection = true;
            this.txtUserName.Hint = "请输入手机号/账号";
            this.txtUserName.HintTextColor = Color.Silver;
            this.txtUserName.Location = new Point(373, 283);
            this.txtUserName.Margin = new Padding(3, 2, 3, 2);
            this.txtUserName.MaxLength = 11;
            this.txtUserName.MouseState = MouseState.OUT;
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.PasswordChar = '\0';
            this.txtUserName.PrefixText = "账号";
            this.txtUserName.PrefixTextColor = Color.FromArgb(48, 48, 48);
            this.txtUserName.PrefixTextColorDisabled = Color.SkyBlue;
            this.txtUserName.ReadOnly = false;
            this.txtUserName.SelectedText = "";
            this.txtUserName.SelectionLength = 0;
            this.txtUserName.SelectionStart = 0;
            this.txtUserName.ShortcutsEnabled = true;
            this.txtUserName.Size = new Size(339, 48);
            this.txtUserName.TabIndex = 0;
            this.txtUserName.TabStop = false;
            this.txtUserName.TextAlign = HorizontalAlignment.Left;
            this.txtUserName.TextColor = Color.FromArgb(48, 48, 48);
            this.txtUserName.TextColorDisabled = Color.FromArgb(224, 224, 224);
            this.txtUserName.UseSystemPasswordChar = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pictureBox1.BackColor = Color.Transparent;
            this.pictureBox1.Image = Properties.Resources.CloudRoomICO;
            this.pictureBox1.Location = new Point(480, 103);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(123, 88);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 22;
            this.pictureBox1.TabStop = false;
            // 
            // lblErrorMessage
            // 
            this.lblErrorMessage.AutoSize = true;
            this.lblErrorMessage.BackColor = Color.FromArgb(244, 67, 54);
            this.lblErrorMessage.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.lblErrorMessage.ForeColor = Color.White;
            this.lblErrorMessage.Location = new Point(373, 461);
            this.lblErrorMessage.Name = "lblErrorMessage";
            this.lblErrorMessage.Size = new Size(0, 16);
            this.lblErrorMessage.TabIndex = 25;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pictureBox2.BackColor = Color.Transparent;
            this.pictureBox2.Image = Properties.Resources.CloudRoomLoginBottom;
            this.pictureBox2.Location = new Point(354, 629);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new Size(377, 54);
            this.pictureBox2.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox2.TabIndex = 26;
            this.pictureBox2.TabStop = false;
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.label1.AutoSize = true;
            this.label1.BackColor = Color.Transparent;
            this.label1.Font = new Font("宋体", 10F, FontStyle.Bold);
            this.label1.ForeColor = Color.White;
            this.label1.Location = new Point(226, 715);
            this.label1.Name = "label1";
            this.label1.Size = new Size(618, 17);
            this.label1.TabIndex = 27;
            this.label1.Text = "客服电话：400-000-0000；服务时间：7天*24小时；随时准备解答您的疑问";
            // 
            // lbOrg
            // 
            this.lbOrg.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lbOrg.BackColor = Color.Transparent;
            this.lbOrg.Font = new Font("Microsoft Sans Serif", 18F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lbOrg.ForeColor = Color.White;
            this.lbOrg.Location = new Point(3, 211);
            this.lbOrg.Name = "lbOrg";
            this.lbOrg.Size = new Size(1083, 38);
            this.lbOrg.TabIndex = 28;
            this.lbOrg.Text = "示例云诊室";
            this.lbOrg.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lblRetrievePassword
            // 
            this.lblRetrievePassword.AutoSize = true;
            this.lblRetrievePassword.BackColor = Color.Transparent;
            this.lblRetrievePassword.Depth = 0;
            this.lblRetrievePassword.Font = new Font("HarmonyOS Sans SC", 14F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.lblRetrievePassword.ForeColor = SystemColors.HotTrack;
            this.lblRetrievePassword.ForeColorDisabled = Color.Empty;
            this.lblRetrievePassword.Location = new Point(647, 430);
            this.lblRetrievePassword.MouseState = MouseState.HOVER;
            this.lblRetrievePassword.Name = "lblRetrievePassword";
            this.lblRetrievePassword.Size = new Size(65, 21);
            this.lblRetrievePassword.TabIndex = 29;
            this.lblRetrievePassword.Text = "忘记密码";
            this.lblRetrievePassword.TextAlign = ContentAlignment.MiddleCenter;
            this.lblRetrievePassword.Click += new EventHandler(this.lblRetrievePassword_Click);
            // 
            // lblUserIcon
            // 
            this.lblUserIcon.BackColor = Color.Transparent;
            this.lblUserIcon.Font = new Font("Segoe UI Emoji", 16F);
            this.lblUserIcon.ForeColor = Color.White;
            this.lblUserIcon.Location = new Point(371, 283);
            this.lblUserIcon.Name = "lblUserIcon";
            this.lblUserIcon.Size = new Size(52, 48);
            this.lblUserIcon.TabIndex = 31;
            this.lblUserIcon.Text = "👤";
            // 
            // lblPwdIcon
            // 
            this.lblPwdIcon.BackColor = Color.Transparent;
            this.lblPwdIcon.Font = new Font("Segoe UI Emoji", 16F);
            this.lblPwdIcon.ForeColor = Color.White;
            this.lblPwdIcon.Location = new Point(371, 355);
            this.lblPwdIcon.Name = "lblPwdIcon";
            this.lblPwdIcon.Size = new Size(52, 48);
            this.lblPwdIcon.TabIndex = 32;
            this.lblPwdIcon.Text = "🔒";
            // 
            // lblEyeToggle
            // 
            this.lblEyeToggle.BackColor = Color.White;
            this.lblEyeToggle.Cursor = Cursors.Hand;
            this.lblEyeToggle.Font = new Font("Segoe UI Emoji", 14F);
            this.lblEyeToggle.ForeColor = Color.DimGray;
            this.lblEyeToggle.Location = new Point(661, 359);
            this.lblEyeToggle.Name = "lblEyeToggle";
            this.lblEyeToggle.Size = new Size(47, 41);
            this.lblEyeToggle.TabIndex = 33;
            this.lblEyeToggle.Text = "👁";
            this.lblEyeToggle.Click += new EventHandler(this.lblEyeToggle_Click);
            // 
            // FrmCloudConsultingRoomLogin
            // 
            this.AutoScaleDimensions = new SizeF(8F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImage = Properties.Resources.login_bg;
            this.BackgroundImageLayout = ImageLayout.Stretch;
            this.ClientSize = new Size(1087, 785);
            this.Controls.Add(this.lblEyeToggle);
            this.Controls.Add(this.lblPwdIcon);
            this.Controls.Add(this.lblUserIcon);
            this.Controls.Add(this.lblRetrievePassword);
            this.Controls.Add(this.lbOrg);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.lblErrorMessage);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.btnLogin);
            this.Controls.Add(this.txtUserName);
            this.Controls.Add(this.cbRememberPassword);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new Padding(3, 2, 3, 2);
            this.Name = "FrmCloudConsultingRoomLogin";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "FrmCloudConsultingRoomLoginLogin";
            this.Load += new EventHandler(this.FrmCloudConsultingRoomLogin_Load);
            this.MouseDown += new MouseEventHandler(this.FrmCloudConsultingRoomLogin_MouseDown);
            this.MouseMove += new MouseEventHandler(this.FrmCloudConsultingRoomLogin_MouseMove);
            this.MouseUp += new MouseEventHandler(this.FrmCloudConsultingRoomLogin_MouseUp);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
