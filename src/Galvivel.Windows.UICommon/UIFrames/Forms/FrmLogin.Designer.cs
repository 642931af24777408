namespace Galvivel.Windows.UICommon.UIFrames.Forms
{
    partial class FrmLogin
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmLogin));
            this.panelMain = new Galvivel.Windows.UIControl.LPanel();
            this.tabBox = new Galvivel.Windows.UIControl.LTabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new Galvivel.Windows.UIControl.LPanel();
            this.btnVerification = new Galvivel.Windows.UIControl.LButton();
            this.btnPassword = new Galvivel.Windows.UIControl.LButton();
            this.btnSignUp = new Galvivel.Windows.UIControl.LButton();
            this.panel2 = new Galvivel.Windows.UIControl.LPanel();
            this.lPanel2 = new Galvivel.Windows.UIControl.LPanel();
            this.lblRetrievePassword = new Galvivel.Windows.UIControl.LLabel();
            this.lLabel1 = new Galvivel.Windows.UIControl.LLabel();
            this.btnLogin = new Galvivel.Windows.UIControl.LButton();
            this.panel3 = new Galvivel.Windows.UIControl.LPanel();
            this.txtValidateCode = new Galvivel.Windows.UIControl.LInputBox();
            this.btnGetValidateCode = new Galvivel.Windows.UIControl.LButton();
            this.cbRememberPassword = new Galvivel.Windows.UIControl.LCheckbox();
            this.txtPassword = new Galvivel.Windows.UIControl.LInputBox();
            this.txtUserName = new Galvivel.Windows.UIControl.LInputBox();
            this.panel4 = new Galvivel.Windows.UIControl.LPanel();
            this.lblMessage = new Galvivel.Windows.UIControl.LLabel();
            this.panel5 = new Galvivel.Windows.UIControl.LPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.lPanel1 = new Galvivel.Windows.UIControl.LPanel();
            this.lblPrivacy = new Galvivel.Windows.UIControl.LLabel();
            this.lLabel5 = new Galvivel.Windows.UIControl.LLabel();
            this.lblService = new Galvivel.Windows.UIControl.LLabel();
            this.lLabel3 = new Galvivel.Windows.UIControl.LLabel();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.panelMain.SuspendLayout();
            this.tabBox.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.lPanel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel5.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.lPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.BackColor = System.Drawing.Color.Transparent;
            this.panelMain.Controls.Add(this.tabBox);
            this.panelMain.Depth = 0;
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelMain.Location = new System.Drawing.Point(0, 110);
            this.panelMain.Margin = new System.Windows.Forms.Padding(0);
            this.panelMain.MinimumSize = new System.Drawing.Size(930, 590);
            this.panelMain.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.panelMain.Name = "panelMain";
            this.panelMain.Padding = new System.Windows.Forms.Padding(1, 0, 2, 2);
            this.panelMain.Size = new System.Drawing.Size(930, 590);
            this.panelMain.TabIndex = 0;
            // 
            // tabBox
            // 
            this.tabBox.Controls.Add(this.tabPage1);
            this.tabBox.Depth = 0;
            this.tabBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabBox.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.tabBox.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tabBox.ItemSize = new System.Drawing.Size(924, 40);
            this.tabBox.Location = new System.Drawing.Point(1, 0);
            this.tabBox.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.tabBox.Name = "tabBox";
            this.tabBox.SelectedIndex = 0;
            this.tabBox.SelectedUnderlineColor = System.Drawing.SystemColors.ControlDark;
            this.tabBox.Size = new System.Drawing.Size(927, 588);
            this.tabBox.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.tabBox.TabHeight = 40;
            this.tabBox.TabHoverColor = System.Drawing.Color.Gainsboro;
            this.tabBox.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.Color.White;
            this.tabPage1.Controls.Add(this.tableLayoutPanel1);
            this.tabPage1.Location = new System.Drawing.Point(4, 44);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(919, 540);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "密码登录";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.panel3, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.panel4, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.panel5, 0, 5);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 6;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 5.722891F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 94.27711F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 176F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 45F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 96F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 119F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(913, 534);
            this.tableLayoutPanel1.TabIndex = 19;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnVerification);
            this.panel1.Controls.Add(this.btnPassword);
            this.panel1.Controls.Add(this.btnSignUp);
            this.panel1.Depth = 0;
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 8);
            this.panel1.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(907, 86);
            this.panel1.TabIndex = 0;
            // 
            // btnVerification
            // 
            this.btnVerification.AutoSize = false;
            this.btnVerification.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnVerification.BackColorDisabled = System.Drawing.Color.Empty;
            this.btnVerification.BackColorFill = System.Drawing.Color.FromArgb(255, 128, 128);
            this.btnVerification.BackColorFocused = System.Drawing.Color.FromArgb(134, 206, 255);
            this.btnVerification.BackColorHover = System.Drawing.Color.FromArgb(134, 206, 255);
            this.btnVerification.BackgroudEndColor = System.Drawing.Color.FromArgb(154, 101, 31);
            this.btnVerification.BackgroudLinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.btnVerification.BackgroudStartColor = System.Drawing.Color.FromArgb(237, 205, 160);
            this.btnVerification.BorderColor = System.Drawing.Color.FromArgb(134, 206, 255);
            this.btnVerification.Depth = 0;
            this.btnVerification.DrawShadows = false;
            this.btnVerification.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnVerification.Font = new System.Drawing.Font("HarmonyOS Sans SC", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.btnVerification.FontType = Galvivel.Windows.UIControl.Common.FontManage.fontType.Caption;
            this.btnVerification.ForeColor = System.Drawing.Color.White;
            this.btnVerification.ForeColorDisabled = System.Drawing.Color.FromArgb(173, 178, 181);
            this.btnVerification.ForeColorHover = System.Drawing.Color.White;
            this.btnVerification.Icon = null;
            this.btnVerification.LinearGradientbackgroud = false;
            this.btnVerification.Location = new System.Drawing.Point(481, 28);
            this.btnVerification.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.btnVerification.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.btnVerification.Name = "btnVerification";
            this.btnVerification.Radius = 6F;
            this.btnVerification.Size = new System.Drawing.Size(166, 44);
            this.btnVerification.TabIndex = 17;
            this.btnVerification.Text = "验证码登录";
            this.btnVerification.Type = Galvivel.Windows.UIControl.LButton.GalvivelButtonType.Contained;
            this.btnVerification.UseVisualStyleBackColor = true;
            this.btnVerification.Click += new System.EventHandler(this.btnVerification_Click);
            // 
            // btnPassword
            // 
            this.btnPassword.AutoSize = false;
            this.btnPassword.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnPassword.BackColorDisabled = System.Drawing.Color.Empty;
            this.btnPassword.BackColorFill = System.Drawing.Color.FromArgb(255, 128, 128);
            this.btnPassword.BackColorFocused = System.Drawing.Color.FromArgb(134, 206, 255);
            this.btnPassword.BackColorHover = System.Drawing.Color.FromArgb(134, 206, 255);
            this.btnPassword.BackgroudEndColor = System.Drawing.Color.FromArgb(154, 101, 31);
            this.btnPassword.BackgroudLinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.btnPassword.BackgroudStartColor = System.Drawing.Color.FromArgb(237, 205, 160);
            this.btnPassword.BorderColor = System.Drawing.Color.FromArgb(134, 206, 255);
            this.btnPassword.Depth = 0;
            this.btnPassword.DrawShadows = false;
            this.btnPassword.Enabled = false;
            this.btnPassword.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPassword.Font = new System.Drawing.Font("HarmonyOS Sans SC", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.btnPassword.FontType = Galvivel.Windows.UIControl.Common.FontManage.fontType.Caption;
            this.btnPassword.ForeColor = System.Drawing.Color.White;
            this.btnPassword.ForeColorDisabled = System.Drawing.Color.FromArgb(173, 178, 181);
            this.btnPassword.ForeColorHover = System.Drawing.Color.White;
            this.btnPassword.Icon = null;
            this.btnPassword.LinearGradientbackgroud = false;
            this.btnPassword.Location = new System.Drawing.Point(231, 28);
            this.btnPassword.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.btnPassword.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.btnPassword.Name = "btnPassword";
            this.btnPassword.Radius = 6F;
            this.btnPassword.Size = new System.Drawing.Size(166, 44);
            this.btnPassword.TabIndex = 6;
            this.btnPassword.Text = "密码登录";
            this.btnPassword.Type = Galvivel.Windows.UIControl.LButton.GalvivelButtonType.Contained;
            this.btnPassword.UseVisualStyleBackColor = true;
            this.btnPassword.Click += new System.EventHandler(this.btnPassword_Click);
            // 
            // btnSignUp
            // 
            this.btnSignUp.AutoSize = false;
            this.btnSignUp.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnSignUp.BackColorDisabled = System.Drawing.Color.Empty;
            this.btnSignUp.BackColorFill = System.Drawing.Color.Transparent;
            this.btnSignUp.BackColorFocused = System.Drawing.Color.Transparent;
            this.btnSignUp.BackColorHover = System.Drawing.Color.Transparent;
            this.btnSignUp.BackgroudEndColor = System.Drawing.Color.FromArgb(154, 101, 31);
            this.btnSignUp.BackgroudLinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.btnSignUp.BackgroudStartColor = System.Drawing.Color.FromArgb(237, 205, 160);
            this.btnSignUp.BorderColor = System.Drawing.Color.Empty;
            this.btnSignUp.Depth = 0;
            this.btnSignUp.DrawShadows = false;
            this.btnSignUp.Font = new System.Drawing.Font("HarmonyOS Sans SC", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.btnSignUp.FontType = Galvivel.Windows.UIControl.Common.FontManage.fontType.Caption;
            this.btnSignUp.ForeColor = System.Drawing.Color.FromArgb(255, 128, 128);
            this.btnSignUp.ForeColorDisabled = System.Drawing.Color.Silver;
            this.btnSignUp.ForeColorHover = System.Drawing.Color.FromArgb(157, 180, 206);
            this.btnSignUp.Icon = null;
            this.btnSignUp.LinearGradientbackgroud = false;
            this.btnSignUp.Location = new System.Drawing.Point(679, 32);
            this.btnSignUp.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.btnSignUp.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.btnSignUp.Name = "btnSignUp";
            this.btnSignUp.Radius = 10F;
            this.btnSignUp.Size = new System.Drawing.Size(88, 36);
            this.btnSignUp.TabIndex = 16;
            this.btnSignUp.Text = "注册";
            this.btnSignUp.Type = Galvivel.Windows.UIControl.LButton.GalvivelButtonType.Text;
            this.btnSignUp.UseVisualStyleBackColor = true;
            this.btnSignUp.Click += new System.EventHandler(this.btnSignUp_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.lPanel2);
            this.panel2.Controls.Add(this.btnLogin);
            this.panel2.Depth = 0;
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(3, 321);
            this.panel2.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(907, 90);
            this.panel2.TabIndex = 1;
            // 
            // lPanel2
            // 
            this.lPanel2.Controls.Add(this.lblRetrievePassword);
            this.lPanel2.Controls.Add(this.lLabel1);
            this.lPanel2.Depth = 0;
            this.lPanel2.Location = new System.Drawing.Point(321, 60);
            this.lPanel2.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.lPanel2.Name = "lPanel2";
            this.lPanel2.Size = new System.Drawing.Size(248, 30);
            this.lPanel2.TabIndex = 21;
            // 
            // lblRetrievePassword
            // 
            this.lblRetrievePassword.AutoSize = true;
            this.lblRetrievePassword.Depth = 0;
            this.lblRetrievePassword.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblRetrievePassword.Font = new System.Drawing.Font("HarmonyOS Sans SC", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblRetrievePassword.ForeColor = System.Drawing.Color.FromArgb(255, 128, 128);
            this.lblRetrievePassword.ForeColorDisabled = System.Drawing.Color.Empty;
            this.lblRetrievePassword.Location = new System.Drawing.Point(145, 0);
            this.lblRetrievePassword.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.lblRetrievePassword.Name = "lblRetrievePassword";
            this.lblRetrievePassword.Size = new System.Drawing.Size(65, 21);
            this.lblRetrievePassword.TabIndex = 20;
            this.lblRetrievePassword.Text = "找回密码";
            this.lblRetrievePassword.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblRetrievePassword.Click += new System.EventHandler(this.lblRetrievePassword_Click);
            // 
            // lLabel1
            // 
            this.lLabel1.AutoSize = true;
            this.lLabel1.Depth = 0;
            this.lLabel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.lLabel1.Font = new System.Drawing.Font("HarmonyOS Sans SC", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lLabel1.ForeColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.lLabel1.ForeColorDisabled = System.Drawing.Color.Empty;
            this.lLabel1.Location = new System.Drawing.Point(0, 0);
            this.lLabel1.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.lLabel1.Name = "lLabel1";
            this.lLabel1.Size = new System.Drawing.Size(145, 21);
            this.lLabel1.TabIndex = 19;
            this.lLabel1.Text = "忘记密码了吗？试试";
            this.lLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnLogin
            // 
            this.btnLogin.AutoSize = false;
            this.btnLogin.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnLogin.BackColorDisabled = System.Drawing.Color.Empty;
            this.btnLogin.BackColorFill = System.Drawing.Color.FromArgb(255, 128, 128);
            this.btnLogin.BackColorFocused = System.Drawing.Color.FromArgb(134, 206, 255);
            this.btnLogin.BackColorHover = System.Drawing.Color.FromArgb(134, 206, 255);
            this.btnLogin.BackgroudEndColor = System.Drawing.Color.FromArgb(154, 101, 31);
            this.btnLogin.BackgroudLinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.btnLogin.BackgroudStartColor = System.Drawing.Color.FromArgb(237, 205, 160);
            this.btnLogin.BorderColor = System.Drawing.Color.FromArgb(134, 206, 255);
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
            this.btnLogin.Location = new System.Drawing.Point(321, 0);
            this.btnLogin.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.btnLogin.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Radius = 22F;
            this.btnLogin.Size = new System.Drawing.Size(220, 44);
            this.btnLogin.TabIndex = 18;
            this.btnLogin.Text = "登录";
            this.btnLogin.Type = Galvivel.Windows.UIControl.LButton.GalvivelButtonType.Contained;
            this.btnLogin.UseVisualStyleBackColor = true;
            this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.txtValidateCode);
            this.panel3.Controls.Add(this.btnGetValidateCode);
            this.panel3.Controls.Add(this.cbRememberPassword);
            this.panel3.Controls.Add(this.txtPassword);
            this.panel3.Controls.Add(this.txtUserName);
            this.panel3.Depth = 0;
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(3, 100);
            this.panel3.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(907, 170);
            this.panel3.TabIndex = 2;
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
            this.txtValidateCode.Location = new System.Drawing.Point(177, 82);
            this.txtValidateCode.MaxLength = 6;
            this.txtValidateCode.MouseState = Galvivel.Windows.UIControl.Common.MouseState.OUT;
            this.txtValidateCode.Name = "txtValidateCode";
            this.txtValidateCode.PasswordChar = '\0';
            this.txtValidateCode.PrefixText = "验证码    ";
            this.txtValidateCode.PrefixTextColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.txtValidateCode.PrefixTextColorDisabled = System.Drawing.Color.Silver;
            this.txtValidateCode.ReadOnly = false;
            this.txtValidateCode.SelectedText = "";
            this.txtValidateCode.SelectionLength = 0;
            this.txtValidateCode.SelectionStart = 0;
            this.txtValidateCode.ShortcutsEnabled = true;
            this.txtValidateCode.Size = new System.Drawing.Size(509, 48);
            this.txtValidateCode.TabIndex = 19;
            this.txtValidateCode.TabStop = false;
            this.txtValidateCode.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtValidateCode.TextColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.txtValidateCode.TextColorDisabled = System.Drawing.Color.FromArgb(224, 224, 224);
            this.txtValidateCode.UseSystemPasswordChar = false;
            this.txtValidateCode.Visible = false;
            this.txtValidateCode.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtValidateCode_KeyDown);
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
            this.btnGetValidateCode.Location = new System.Drawing.Point(547, 25);
            this.btnGetValidateCode.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.btnGetValidateCode.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.btnGetValidateCode.Name = "btnGetValidateCode";
            this.btnGetValidateCode.Radius = 10F;
            this.btnGetValidateCode.Size = new System.Drawing.Size(139, 36);
            this.btnGetValidateCode.TabIndex = 18;
            this.btnGetValidateCode.Text = "发送验证码";
            this.btnGetValidateCode.Type = Galvivel.Windows.UIControl.LButton.GalvivelButtonType.Text;
            this.btnGetValidateCode.UseVisualStyleBackColor = true;
            this.btnGetValidateCode.Visible = false;
            this.btnGetValidateCode.Click += new System.EventHandler(this.btnGetValidateCode_Click);
            // 
            // cbRememberPassword
            // 
            this.cbRememberPassword.AutoSize = true;
            this.cbRememberPassword.Depth = 0;
            this.cbRememberPassword.ForeColorDisabled = System.Drawing.Color.Empty;
            this.cbRememberPassword.Location = new System.Drawing.Point(246, 137);
            this.cbRememberPassword.Margin = new System.Windows.Forms.Padding(0);
            this.cbRememberPassword.MouseLocation = new System.Drawing.Point(-1, -1);
            this.cbRememberPassword.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.cbRememberPassword.Name = "cbRememberPassword";
            this.cbRememberPassword.ReadOnly = false;
            this.cbRememberPassword.Ripple = true;
            this.cbRememberPassword.Size = new System.Drawing.Size(131, 37);
            this.cbRememberPassword.TabIndex = 17;
            this.cbRememberPassword.Text = "记住账号密码";
            this.cbRememberPassword.TextColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.cbRememberPassword.TextColorDisabled = System.Drawing.Color.Empty;
            this.cbRememberPassword.UseVisualStyleBackColor = true;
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
            this.txtPassword.Location = new System.Drawing.Point(177, 82);
            this.txtPassword.MaxLength = 16;
            this.txtPassword.MouseState = Galvivel.Windows.UIControl.Common.MouseState.OUT;
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.PrefixText = "密    码    ";
            this.txtPassword.PrefixTextColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.txtPassword.PrefixTextColorDisabled = System.Drawing.Color.Silver;
            this.txtPassword.ReadOnly = false;
            this.txtPassword.SelectedText = "";
            this.txtPassword.SelectionLength = 0;
            this.txtPassword.SelectionStart = 0;
            this.txtPassword.ShortcutsEnabled = true;
            this.txtPassword.Size = new System.Drawing.Size(509, 48);
            this.txtPassword.TabIndex = 16;
            this.txtPassword.TabStop = false;
            this.txtPassword.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtPassword.TextColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.txtPassword.TextColorDisabled = System.Drawing.Color.FromArgb(224, 224, 224);
            this.txtPassword.UseSystemPasswordChar = false;
            this.txtPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtPassword_KeyDown);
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
            this.txtUserName.Location = new System.Drawing.Point(177, 19);
            this.txtUserName.MaxLength = 11;
            this.txtUserName.MouseState = Galvivel.Windows.UIControl.Common.MouseState.OUT;
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.PasswordChar = '\0';
            this.txtUserName.PrefixText = "手机号    ";
            this.txtUserName.PrefixTextColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.txtUserName.PrefixTextColorDisabled = System.Drawing.Color.Silver;
            this.txtUserName.ReadOnly = false;
            this.txtUserName.SelectedText = "";
            this.txtUserName.SelectionLength = 0;
            this.txtUserName.SelectionStart = 0;
            this.txtUserName.ShortcutsEnabled = true;
            this.txtUserName.Size = new System.Drawing.Size(509, 48);
            this.txtUserName.TabIndex = 15;
            this.txtUserName.TabStop = false;
            this.txtUserName.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtUserName.TextColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.txtUserName.TextColorDisabled = System.Drawing.Color.FromArgb(224, 224, 224);
            this.txtUserName.UseSystemPasswordChar = false;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.lblMessage);
            this.panel4.Depth = 0;
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(3, 276);
            this.panel4.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(907, 39);
            this.panel4.TabIndex = 3;
            // 
            // lblMessage
            // 
            this.lblMessage.Depth = 0;
            this.lblMessage.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblMessage.Font = new System.Drawing.Font("HarmonyOS Sans SC", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblMessage.ForeColor = System.Drawing.Color.FromArgb(192, 0, 0);
            this.lblMessage.ForeColorDisabled = System.Drawing.Color.Empty;
            this.lblMessage.Location = new System.Drawing.Point(0, 0);
            this.lblMessage.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(907, 21);
            this.lblMessage.TabIndex = 0;
            this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.tableLayoutPanel2);
            this.panel5.Depth = 0;
            this.panel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel5.Location = new System.Drawing.Point(3, 417);
            this.panel5.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(907, 114);
            this.panel5.TabIndex = 4;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.lPanel1, 0, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(907, 114);
            this.tableLayoutPanel2.TabIndex = 26;
            // 
            // lPanel1
            // 
            this.lPanel1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lPanel1.AutoSize = true;
            this.lPanel1.Controls.Add(this.lblPrivacy);
            this.lPanel1.Controls.Add(this.lLabel5);
            this.lPanel1.Controls.Add(this.lblService);
            this.lPanel1.Controls.Add(this.lLabel3);
            this.lPanel1.Depth = 0;
            this.lPanel1.Location = new System.Drawing.Point(262, 43);
            this.lPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.lPanel1.MinimumSize = new System.Drawing.Size(383, 28);
            this.lPanel1.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.lPanel1.Name = "lPanel1";
            this.lPanel1.Size = new System.Drawing.Size(383, 28);
            this.lPanel1.TabIndex = 25;
            // 
            // lblPrivacy
            // 
            this.lblPrivacy.AutoSize = true;
            this.lblPrivacy.Depth = 0;
            this.lblPrivacy.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblPrivacy.Font = new System.Drawing.Font("HarmonyOS Sans SC", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblPrivacy.ForeColor = System.Drawing.Color.FromArgb(255, 128, 128);
            this.lblPrivacy.ForeColorDisabled = System.Drawing.Color.Empty;
            this.lblPrivacy.Location = new System.Drawing.Point(259, 0);
            this.lblPrivacy.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.lblPrivacy.Name = "lblPrivacy";
            this.lblPrivacy.Size = new System.Drawing.Size(97, 21);
            this.lblPrivacy.TabIndex = 23;
            this.lblPrivacy.Text = "《隐私协议》";
            this.lblPrivacy.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblPrivacy.Click += new System.EventHandler(this.lblPrivacy_Click);
            // 
            // lLabel5
            // 
            this.lLabel5.AutoSize = true;
            this.lLabel5.Depth = 0;
            this.lLabel5.Dock = System.Windows.Forms.DockStyle.Left;
            this.lLabel5.Font = new System.Drawing.Font("HarmonyOS Sans SC", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lLabel5.ForeColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.lLabel5.ForeColorDisabled = System.Drawing.Color.Empty;
            this.lLabel5.Location = new System.Drawing.Point(242, 0);
            this.lLabel5.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.lLabel5.Name = "lLabel5";
            this.lLabel5.Size = new System.Drawing.Size(17, 21);
            this.lLabel5.TabIndex = 24;
            this.lLabel5.Text = "和";
            this.lLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblService
            // 
            this.lblService.AutoSize = true;
            this.lblService.Depth = 0;
            this.lblService.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblService.Font = new System.Drawing.Font("HarmonyOS Sans SC", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblService.ForeColor = System.Drawing.Color.FromArgb(255, 128, 128);
            this.lblService.ForeColorDisabled = System.Drawing.Color.Empty;
            this.lblService.Location = new System.Drawing.Point(113, 0);
            this.lblService.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.lblService.Name = "lblService";
            this.lblService.Size = new System.Drawing.Size(129, 21);
            this.lblService.TabIndex = 22;
            this.lblService.Text = "《用户服务协议》";
            this.lblService.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblService.Click += new System.EventHandler(this.lblService_Click);
            // 
            // lLabel3
            // 
            this.lLabel3.AutoSize = true;
            this.lLabel3.Depth = 0;
            this.lLabel3.Dock = System.Windows.Forms.DockStyle.Left;
            this.lLabel3.Font = new System.Drawing.Font("HarmonyOS Sans SC", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lLabel3.ForeColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.lLabel3.ForeColorDisabled = System.Drawing.Color.Empty;
            this.lLabel3.Location = new System.Drawing.Point(0, 0);
            this.lLabel3.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.lLabel3.Name = "lLabel3";
            this.lLabel3.Size = new System.Drawing.Size(113, 21);
            this.lLabel3.TabIndex = 21;
            this.lLabel3.Text = "登录即代表同意";
            this.lLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // FrmLogin
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(930, 700);
            this.Controls.Add(this.panelMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmLogin";
            this.RoundCorners = true;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TitleBarBackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.TitleBarBackgroundImage")));
            this.TitleBarHeight = 110;
            this.TitleColor = System.Drawing.Color.DarkBlue;
            this.Load += new System.EventHandler(this.FrmLogin_Load);
            this.panelMain.ResumeLayout(false);
            this.tabBox.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.lPanel2.ResumeLayout(false);
            this.lPanel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.lPanel1.ResumeLayout(false);
            this.lPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private Galvivel.Windows.UIControl.LPanel panelMain;
        private System.Windows.Forms.TabPage tabPage1;
        private Galvivel.Windows.UIControl.LButton btnPassword;
        private Galvivel.Windows.UIControl.LInputBox txtUserName;
        private Galvivel.Windows.UIControl.LButton btnSignUp;
        private Galvivel.Windows.UIControl.LButton btnVerification;
        private Galvivel.Windows.UIControl.LButton btnLogin;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private Galvivel.Windows.UIControl.LPanel panel1;
        private Galvivel.Windows.UIControl.LPanel panel2;
        private Galvivel.Windows.UIControl.LPanel panel3;
        private Galvivel.Windows.UIControl.LInputBox txtPassword;
        private Galvivel.Windows.UIControl.LCheckbox cbRememberPassword;
        private Galvivel.Windows.UIControl.LButton btnGetValidateCode;
        private Galvivel.Windows.UIControl.LInputBox txtValidateCode;
        private Galvivel.Windows.UIControl.LPanel panel4;
        private Galvivel.Windows.UIControl.LLabel lblMessage;
        private Galvivel.Windows.UIControl.LLabel lblRetrievePassword;
        private Galvivel.Windows.UIControl.LLabel lLabel1;
        private Galvivel.Windows.UIControl.LPanel panel5;
        private Galvivel.Windows.UIControl.LLabel lLabel5;
        private Galvivel.Windows.UIControl.LLabel lblPrivacy;
        private Galvivel.Windows.UIControl.LLabel lblService;
        private Galvivel.Windows.UIControl.LLabel lLabel3;
        private System.Windows.Forms.Timer timer1;
        private Galvivel.Windows.UIControl.LTabControl tabBox;
        private Galvivel.Windows.UIControl.LPanel lPanel1;
        private Galvivel.Windows.UIControl.LPanel lPanel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
    }
}
