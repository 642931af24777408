namespace Galvivel.Windows.UICommon.UIFrames.Forms
{
    partial class FrmCloudChamberlainLogin
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmCloudChamberlainLogin));
            this.lTransparentPanel1 = new Galvivel.Windows.UIControl.Controls.LTransparentPanel();
            this.txtPassword = new Galvivel.Windows.UIControl.LInputBox();
            this.btnGetValidateCode = new Galvivel.Windows.UIControl.LButton();
            this.txtValidateCode = new Galvivel.Windows.UIControl.LInputBox();
            this.lblErrorMessage = new System.Windows.Forms.Label();
            this.lblLoginType = new System.Windows.Forms.Label();
            this.btnLogin = new Galvivel.Windows.UIControl.LButton();
            this.cbRememberPassword = new Galvivel.Windows.UIControl.LCheckbox();
            this.txtUserName = new Galvivel.Windows.UIControl.LInputBox();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.lTransparentPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lTransparentPanel1
            // 
            this.lTransparentPanel1.Alpha = 255;
            this.lTransparentPanel1.BackColor = System.Drawing.Color.White;
            this.lTransparentPanel1.BorderColor = System.Drawing.Color.LightGray;
            this.lTransparentPanel1.BorderDashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.lTransparentPanel1.Controls.Add(this.txtPassword);
            this.lTransparentPanel1.Controls.Add(this.btnGetValidateCode);
            this.lTransparentPanel1.Controls.Add(this.txtValidateCode);
            this.lTransparentPanel1.Controls.Add(this.lblErrorMessage);
            this.lTransparentPanel1.Controls.Add(this.lblLoginType);
            this.lTransparentPanel1.Controls.Add(this.btnLogin);
            this.lTransparentPanel1.Controls.Add(this.cbRememberPassword);
            this.lTransparentPanel1.Controls.Add(this.txtUserName);
            this.lTransparentPanel1.CornerRadius = 28;
            this.lTransparentPanel1.Location = new System.Drawing.Point(80, 134);
            this.lTransparentPanel1.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.lTransparentPanel1.Name = "lTransparentPanel1";
            this.lTransparentPanel1.Size = new System.Drawing.Size(299, 248);
            this.lTransparentPanel1.TabIndex = 0;
            // 
            // txtPassword
            // 
            this.txtPassword.AnimateReadOnly = false;
            this.txtPassword.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.txtPassword.BorderColor = System.Drawing.Color.Gray;
            this.txtPassword.BorderType = Galvivel.Windows.UIControl.TextBoxBorderType.Underline;
            this.txtPassword.BoxBackColor = System.Drawing.Color.White;
            this.txtPassword.BoxBackColorDisabled = System.Drawing.Color.Empty;
            this.txtPassword.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtPassword.Depth = 0;
            this.txtPassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.txtPassword.HideSelection = true;
            this.txtPassword.Hint = "请输入密码";
            this.txtPassword.HintTextColor = System.Drawing.Color.Silver;
            this.txtPassword.Location = new System.Drawing.Point(26, 78);
            this.txtPassword.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtPassword.MaxLength = 16;
            this.txtPassword.MouseState = Galvivel.Windows.UIControl.Common.MouseState.OUT;
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.PrefixText = null;
            this.txtPassword.PrefixTextColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.txtPassword.PrefixTextColorDisabled = System.Drawing.Color.Silver;
            this.txtPassword.ReadOnly = false;
            this.txtPassword.SelectedText = "";
            this.txtPassword.SelectionLength = 0;
            this.txtPassword.SelectionStart = 0;
            this.txtPassword.ShortcutsEnabled = true;
            this.txtPassword.Size = new System.Drawing.Size(254, 48);
            this.txtPassword.TabIndex = 1;
            this.txtPassword.TabStop = false;
            this.txtPassword.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtPassword.TextColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.txtPassword.TextColorDisabled = System.Drawing.Color.FromArgb(224, 224, 224);
            this.txtPassword.UseSystemPasswordChar = false;
            this.txtPassword.Visible = false;
            this.txtPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtPassword_KeyDown);
            // 
            // btnGetValidateCode
            // 
            this.btnGetValidateCode.AutoSize = false;
            this.btnGetValidateCode.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnGetValidateCode.BackColorDisabled = System.Drawing.Color.Empty;
            this.btnGetValidateCode.BackColorFill = System.Drawing.Color.Transparent;
            this.btnGetValidateCode.BackColorFocused = System.Drawing.Color.Transparent;
            this.btnGetValidateCode.BackColorHover = System.Drawing.Color.Transparent;
            this.btnGetValidateCode.BackgroudEndColor = System.Drawing.Color.FromArgb(154, 101, 31);
            this.btnGetValidateCode.BackgroudLinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.btnGetValidateCode.BackgroudStartColor = System.Drawing.Color.FromArgb(237, 205, 160);
            this.btnGetValidateCode.BorderColor = System.Drawing.Color.Empty;
            this.btnGetValidateCode.Depth = 0;
            this.btnGetValidateCode.DrawShadows = false;
            this.btnGetValidateCode.Font = new System.Drawing.Font("HarmonyOS Sans SC", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.btnGetValidateCode.FontType = Galvivel.Windows.UIControl.Common.FontManage.fontType.Caption;
            this.btnGetValidateCode.ForeColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.btnGetValidateCode.ForeColorDisabled = System.Drawing.Color.Silver;
            this.btnGetValidateCode.ForeColorHover = System.Drawing.Color.FromArgb(157, 180, 206);
            this.btnGetValidateCode.Icon = null;
            this.btnGetValidateCode.LinearGradientbackgroud = false;
            this.btnGetValidateCode.Location = new System.Drawing.Point(161, 36);
            this.btnGetValidateCode.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.btnGetValidateCode.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.btnGetValidateCode.Name = "btnGetValidateCode";
            this.btnGetValidateCode.Radius = 10F;
            this.btnGetValidateCode.Size = new System.Drawing.Size(120, 29);
            this.btnGetValidateCode.TabIndex = 2;
            this.btnGetValidateCode.Text = "发送验证码";
            this.btnGetValidateCode.Type = Galvivel.Windows.UIControl.LButton.GalvivelButtonType.Text;
            this.btnGetValidateCode.UseVisualStyleBackColor = true;
            this.btnGetValidateCode.Visible = false;
            this.btnGetValidateCode.Click += new System.EventHandler(this.btnGetValidateCode_Click);
            // 
            // txtValidateCode
            // 
            this.txtValidateCode.AnimateReadOnly = false;
            this.txtValidateCode.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.txtValidateCode.BorderColor = System.Drawing.Color.Gray;
            this.txtValidateCode.BorderType = Galvivel.Windows.UIControl.TextBoxBorderType.Underline;
            this.txtValidateCode.BoxBackColor = System.Drawing.Color.White;
            this.txtValidateCode.BoxBackColorDisabled = System.Drawing.Color.Empty;
            this.txtValidateCode.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtValidateCode.Depth = 0;
            this.txtValidateCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.txtValidateCode.HideSelection = true;
            this.txtValidateCode.Hint = "请输入验证码";
            this.txtValidateCode.HintTextColor = System.Drawing.Color.Silver;
            this.txtValidateCode.Location = new System.Drawing.Point(26, 79);
            this.txtValidateCode.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtValidateCode.MaxLength = 6;
            this.txtValidateCode.MouseState = Galvivel.Windows.UIControl.Common.MouseState.OUT;
            this.txtValidateCode.Name = "txtValidateCode";
            this.txtValidateCode.PasswordChar = '\0';
            this.txtValidateCode.PrefixText = null;
            this.txtValidateCode.PrefixTextColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.txtValidateCode.PrefixTextColorDisabled = System.Drawing.Color.Silver;
            this.txtValidateCode.ReadOnly = false;
            this.txtValidateCode.SelectedText = "";
            this.txtValidateCode.SelectionLength = 0;
            this.txtValidateCode.SelectionStart = 0;
            this.txtValidateCode.ShortcutsEnabled = true;
            this.txtValidateCode.Size = new System.Drawing.Size(254, 48);
            this.txtValidateCode.TabIndex = 1;
            this.txtValidateCode.TabStop = false;
            this.txtValidateCode.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtValidateCode.TextColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.txtValidateCode.TextColorDisabled = System.Drawing.Color.FromArgb(224, 224, 224);
            this.txtValidateCode.UseSystemPasswordChar = false;
            this.txtValidateCode.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtValidateCode_KeyDown);
            // 
            // lblErrorMessage
            // 
            this.lblErrorMessage.AutoSize = true;
            this.lblErrorMessage.BackColor = System.Drawing.Color.Transparent;
            this.lblErrorMessage.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblErrorMessage.ForeColor = System.Drawing.Color.Red;
            this.lblErrorMessage.Location = new System.Drawing.Point(23, 199);
            this.lblErrorMessage.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblErrorMessage.Name = "lblErrorMessage";
            this.lblErrorMessage.Size = new System.Drawing.Size(47, 16);
            this.lblErrorMessage.TabIndex = 24;
            this.lblErrorMessage.Text = "error";
            // 
            // lblLoginType
            // 
            this.lblLoginType.AutoSize = true;
            this.lblLoginType.BackColor = System.Drawing.Color.Transparent;
            this.lblLoginType.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblLoginType.ForeColor = System.Drawing.Color.FromArgb(195, 195, 195);
            this.lblLoginType.Location = new System.Drawing.Point(22, 221);
            this.lblLoginType.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblLoginType.Name = "lblLoginType";
            this.lblLoginType.Size = new System.Drawing.Size(74, 21);
            this.lblLoginType.TabIndex = 23;
            this.lblLoginType.Text = "短信登录";
            this.lblLoginType.Click += new System.EventHandler(this.lblLoginType_Click);
            // 
            // btnLogin
            // 
            this.btnLogin.AutoSize = false;
            this.btnLogin.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnLogin.BackColorDisabled = System.Drawing.Color.Empty;
            this.btnLogin.BackColorFill = System.Drawing.Color.FromArgb(200, 200, 200);
            this.btnLogin.BackColorFocused = System.Drawing.Color.FromArgb(200, 200, 200);
            this.btnLogin.BackColorHover = System.Drawing.Color.FromArgb(200, 200, 200);
            this.btnLogin.BackgroudEndColor = System.Drawing.Color.FromArgb(154, 101, 31);
            this.btnLogin.BackgroudLinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.btnLogin.BackgroudStartColor = System.Drawing.Color.FromArgb(237, 205, 160);
            this.btnLogin.BorderColor = System.Drawing.Color.Transparent;
            this.btnLogin.Depth = 0;
            this.btnLogin.DrawShadows = false;
            this.btnLogin.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnLogin.Font = new System.Drawing.Font("HarmonyOS Sans SC", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.btnLogin.FontType = Galvivel.Windows.UIControl.Common.FontManage.fontType.Caption;
            this.btnLogin.ForeColor = System.Drawing.Color.White;
            this.btnLogin.ForeColorDisabled = System.Drawing.Color.FromArgb(173, 178, 181);
            this.btnLogin.ForeColorHover = System.Drawing.Color.White;
            this.btnLogin.Icon = null;
            this.btnLogin.LinearGradientbackgroud = false;
            this.btnLogin.Location = new System.Drawing.Point(107, 167);
            this.btnLogin.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnLogin.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Radius = 18F;
            this.btnLogin.Size = new System.Drawing.Size(110, 36);
            this.btnLogin.TabIndex = 4;
            this.btnLogin.Text = "立即登录";
            this.btnLogin.Type = Galvivel.Windows.UIControl.LButton.GalvivelButtonType.Contained;
            this.btnLogin.UseVisualStyleBackColor = true;
            this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
            // 
            // cbRememberPassword
            // 
            this.cbRememberPassword.AutoSize = true;
            this.cbRememberPassword.BackColor = System.Drawing.Color.White;
            this.cbRememberPassword.Depth = 0;
            this.cbRememberPassword.ForeColorDisabled = System.Drawing.Color.Empty;
            this.cbRememberPassword.Location = new System.Drawing.Point(26, 129);
            this.cbRememberPassword.Margin = new System.Windows.Forms.Padding(0);
            this.cbRememberPassword.MouseLocation = new System.Drawing.Point(-1, -1);
            this.cbRememberPassword.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.cbRememberPassword.Name = "cbRememberPassword";
            this.cbRememberPassword.ReadOnly = false;
            this.cbRememberPassword.Ripple = true;
            this.cbRememberPassword.Size = new System.Drawing.Size(131, 37);
            this.cbRememberPassword.TabIndex = 2;
            this.cbRememberPassword.Text = "记住账号密码";
            this.cbRememberPassword.TextColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.cbRememberPassword.TextColorDisabled = System.Drawing.Color.Empty;
            this.cbRememberPassword.UseVisualStyleBackColor = false;
            // 
            // txtUserName
            // 
            this.txtUserName.AnimateReadOnly = false;
            this.txtUserName.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.txtUserName.BorderColor = System.Drawing.Color.Gray;
            this.txtUserName.BorderType = Galvivel.Windows.UIControl.TextBoxBorderType.Underline;
            this.txtUserName.BoxBackColor = System.Drawing.Color.White;
            this.txtUserName.BoxBackColorDisabled = System.Drawing.Color.Empty;
            this.txtUserName.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtUserName.Depth = 0;
            this.txtUserName.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.txtUserName.HideSelection = true;
            this.txtUserName.Hint = "请输入手机号";
            this.txtUserName.HintTextColor = System.Drawing.Color.Silver;
            this.txtUserName.Location = new System.Drawing.Point(26, 28);
            this.txtUserName.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtUserName.MaxLength = 11;
            this.txtUserName.MouseState = Galvivel.Windows.UIControl.Common.MouseState.OUT;
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.PasswordChar = '\0';
            this.txtUserName.PrefixText = null;
            this.txtUserName.PrefixTextColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.txtUserName.PrefixTextColorDisabled = System.Drawing.Color.SkyBlue;
            this.txtUserName.ReadOnly = false;
            this.txtUserName.SelectedText = "";
            this.txtUserName.SelectionLength = 0;
            this.txtUserName.SelectionStart = 0;
            this.txtUserName.ShortcutsEnabled = true;
            this.txtUserName.Size = new System.Drawing.Size(254, 48);
            this.txtUserName.TabIndex = 0;
            this.txtUserName.TabStop = false;
            this.txtUserName.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtUserName.TextColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.txtUserName.TextColorDisabled = System.Drawing.Color.FromArgb(224, 224, 224);
            this.txtUserName.UseSystemPasswordChar = false;
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // FrmCloudChamberlainLogin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::Galvivel.Windows.UICommon.Properties.Resources.startup_yunguanjia;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(960, 540);
            this.Controls.Add(this.lTransparentPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.Name = "FrmCloudChamberlainLogin";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FrmCloudChamberlainLogin";
            this.Load += new System.EventHandler(this.FrmCloudChamberlainLogin_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FrmCloudChamberlainLogin_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FrmCloudChamberlainLogin_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.FrmCloudChamberlainLogin_MouseUp);
            this.lTransparentPanel1.ResumeLayout(false);
            this.lTransparentPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private Galvivel.Windows.UIControl.Controls.LTransparentPanel lTransparentPanel1;
        private Galvivel.Windows.UIControl.LInputBox txtUserName;
        private Galvivel.Windows.UIControl.LCheckbox cbRememberPassword;
        private Galvivel.Windows.UIControl.LButton btnLogin;
        private System.Windows.Forms.Label lblLoginType;
        private System.Windows.Forms.Label lblErrorMessage;
        private Galvivel.Windows.UIControl.LButton btnGetValidateCode;
        private Galvivel.Windows.UIControl.LInputBox txtValidateCode;
        private Galvivel.Windows.UIControl.LInputBox txtPassword;
        private System.Windows.Forms.Timer timer1;
    }
}
