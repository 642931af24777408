namespace Galvivel.Windows.UICommon.UIFrames.Forms
{
    partial class FrmRetrievePassword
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
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.lPanel1 = new Galvivel.Windows.UIControl.LPanel();
            this.btnGetValidateCode = new Galvivel.Windows.UIControl.LButton();
            this.btnChange = new Galvivel.Windows.UIControl.LButton();
            this.label1 = new Galvivel.Windows.UIControl.LLabel();
            this.txtRePassword = new Galvivel.Windows.UIControl.LInputBox();
            this.txtPassword = new Galvivel.Windows.UIControl.LInputBox();
            this.txtUserName = new Galvivel.Windows.UIControl.LInputBox();
            this.txtValidateCode = new Galvivel.Windows.UIControl.LInputBox();
            this.lPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // lPanel1
            // 
            this.lPanel1.BackColor = System.Drawing.Color.White;
            this.lPanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lPanel1.Controls.Add(this.btnGetValidateCode);
            this.lPanel1.Controls.Add(this.btnChange);
            this.lPanel1.Controls.Add(this.label1);
            this.lPanel1.Controls.Add(this.txtRePassword);
            this.lPanel1.Controls.Add(this.txtPassword);
            this.lPanel1.Controls.Add(this.txtUserName);
            this.lPanel1.Controls.Add(this.txtValidateCode);
            this.lPanel1.Depth = 0;
            this.lPanel1.Location = new System.Drawing.Point(11, 12);
            this.lPanel1.Margin = new System.Windows.Forms.Padding(10);
            this.lPanel1.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.lPanel1.Name = "lPanel1";
            this.lPanel1.Size = new System.Drawing.Size(440, 390);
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
            this.btnGetValidateCode.BackgroudEndColor = System.Drawing.Color.FromArgb(154, 101, 31);
            this.btnGetValidateCode.BackgroudLinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.btnGetValidateCode.BackgroudStartColor = System.Drawing.Color.FromArgb(237, 205, 160);
            this.btnGetValidateCode.BorderColor = System.Drawing.Color.Empty;
            this.btnGetValidateCode.Depth = 0;
            this.btnGetValidateCode.DrawShadows = false;
            this.btnGetValidateCode.Font = new System.Drawing.Font("HarmonyOS Sans SC", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.btnGetValidateCode.FontType = Galvivel.Windows.UIControl.Common.FontManage.fontType.Button;
            this.btnGetValidateCode.ForeColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.btnGetValidateCode.ForeColorDisabled = System.Drawing.Color.Silver;
            this.btnGetValidateCode.ForeColorHover = System.Drawing.Color.FromArgb(157, 180, 206);
            this.btnGetValidateCode.Icon = null;
            this.btnGetValidateCode.LinearGradientbackgroud = false;
            this.btnGetValidateCode.Location = new System.Drawing.Point(263, 33);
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
            // btnChange
            // 
            this.btnChange.AutoSize = false;
            this.btnChange.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnChange.BackColorDisabled = System.Drawing.Color.Empty;
            this.btnChange.BackColorFill = System.Drawing.Color.FromArgb(255, 128, 128);
            this.btnChange.BackColorFocused = System.Drawing.Color.FromArgb(134, 206, 255);
            this.btnChange.BackColorHover = System.Drawing.Color.FromArgb(134, 206, 255);
            this.btnChange.BackgroudEndColor = System.Drawing.Color.FromArgb(154, 101, 31);
            this.btnChange.BackgroudLinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.btnChange.BackgroudStartColor = System.Drawing.Color.FromArgb(237, 205, 160);
            this.btnChange.BorderColor = System.Drawing.Color.FromArgb(134, 206, 255);
            this.btnChange.Depth = 0;
            this.btnChange.DrawShadows = false;
            this.btnChange.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnChange.Font = new System.Drawing.Font("HarmonyOS Sans SC", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.btnChange.FontType = Galvivel.Windows.UIControl.Common.FontManage.fontType.Button;
            this.btnChange.ForeColor = System.Drawing.Color.White;
            this.btnChange.ForeColorDisabled = System.Drawing.Color.FromArgb(173, 178, 181);
            this.btnChange.ForeColorHover = System.Drawing.Color.White;
            this.btnChange.Icon = null;
            this.btnChange.LinearGradientbackgroud = false;
            this.btnChange.Location = new System.Drawing.Point(41, 338);
            this.btnChange.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.btnChange.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.btnChange.Name = "btnChange";
            this.btnChange.Radius = 20F;
            this.btnChange.Size = new System.Drawing.Size(360, 40);
            this.btnChange.TabIndex = 25;
            this.btnChange.Text = "完成";
            this.btnChange.Type = Galvivel.Windows.UIControl.LButton.GalvivelButtonType.Contained;
            this.btnChange.UseVisualStyleBackColor = true;
            this.btnChange.Click += new System.EventHandler(this.btnChange_Click);
            // 
            // label1
            // 
            this.label1.Depth = 0;
            this.label1.Font = new System.Drawing.Font("HarmonyOS Sans SC", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label1.FontType = Galvivel.Windows.UIControl.Common.FontManage.fontType.Body;
            this.label1.ForeColorDisabled = System.Drawing.Color.Empty;
            this.label1.Location = new System.Drawing.Point(47, 265);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(389, 68);
            this.label1.TabIndex = 24;
            this.label1.Text = "密码格式要求：\r\n8-16位，只能包含大小写字母, 数字以及特殊符号(!@#$%^&*)；\r\n其中字母、数字和特殊符号至少包含2种.";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            // 
            // txtRePassword
            // 
            this.txtRePassword.AnimateReadOnly = false;
            this.txtRePassword.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.txtRePassword.BorderColor = System.Drawing.Color.Gray;
            this.txtRePassword.BorderType = Galvivel.Windows.UIControl.TextBoxBorderType.Rectangle;
            this.txtRePassword.BoxBackColor = System.Drawing.Color.White;
            this.txtRePassword.BoxBackColorDisabled = System.Drawing.Color.Empty;
            this.txtRePassword.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtRePassword.Depth = 0;
            this.txtRePassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.txtRePassword.HideSelection = true;
            this.txtRePassword.Hint = "请输入密码";
            this.txtRePassword.HintTextColor = System.Drawing.Color.Silver;
            this.txtRePassword.Location = new System.Drawing.Point(32, 206);
            this.txtRePassword.Margin = new System.Windows.Forms.Padding(2);
            this.txtRePassword.MaxLength = 16;
            this.txtRePassword.MouseState = Galvivel.Windows.UIControl.Common.MouseState.OUT;
            this.txtRePassword.Name = "txtRePassword";
            this.txtRePassword.PasswordChar = '*';
            this.txtRePassword.PrefixText = "密码确认  ";
            this.txtRePassword.PrefixTextColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.txtRePassword.PrefixTextColorDisabled = System.Drawing.Color.Silver;
            this.txtRePassword.ReadOnly = false;
            this.txtRePassword.SelectedText = "";
            this.txtRePassword.SelectionLength = 0;
            this.txtRePassword.SelectionStart = 0;
            this.txtRePassword.ShortcutsEnabled = true;
            this.txtRePassword.Size = new System.Drawing.Size(382, 48);
            this.txtRePassword.TabIndex = 22;
            this.txtRePassword.TabStop = false;
            this.txtRePassword.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtRePassword.TextColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.txtRePassword.TextColorDisabled = System.Drawing.Color.FromArgb(224, 224, 224);
            this.txtRePassword.UseSystemPasswordChar = false;
            // 
            // txtPassword
            // 
            this.txtPassword.AnimateReadOnly = false;
            this.txtPassword.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.txtPassword.BorderColor = System.Drawing.Color.Gray;
            this.txtPassword.BorderType = Galvivel.Windows.UIControl.TextBoxBorderType.Rectangle;
            this.txtPassword.BoxBackColor = System.Drawing.Color.White;
            this.txtPassword.BoxBackColorDisabled = System.Drawing.Color.Empty;
            this.txtPassword.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtPassword.Depth = 0;
            this.txtPassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.txtPassword.HideSelection = true;
            this.txtPassword.Hint = "请输入密码";
            this.txtPassword.HintTextColor = System.Drawing.Color.Silver;
            this.txtPassword.Location = new System.Drawing.Point(32, 142);
            this.txtPassword.Margin = new System.Windows.Forms.Padding(2);
            this.txtPassword.MaxLength = 16;
            this.txtPassword.MouseState = Galvivel.Windows.UIControl.Common.MouseState.OUT;
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.PrefixText = "重置密码  ";
            this.txtPassword.PrefixTextColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.txtPassword.PrefixTextColorDisabled = System.Drawing.Color.Silver;
            this.txtPassword.ReadOnly = false;
            this.txtPassword.SelectedText = "";
            this.txtPassword.SelectionLength = 0;
            this.txtPassword.SelectionStart = 0;
            this.txtPassword.ShortcutsEnabled = true;
            this.txtPassword.Size = new System.Drawing.Size(382, 48);
            this.txtPassword.TabIndex = 21;
            this.txtPassword.TabStop = false;
            this.txtPassword.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtPassword.TextColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.txtPassword.TextColorDisabled = System.Drawing.Color.FromArgb(224, 224, 224);
            this.txtPassword.UseSystemPasswordChar = false;
            // 
            // txtUserName
            // 
            this.txtUserName.AnimateReadOnly = false;
            this.txtUserName.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.txtUserName.BorderColor = System.Drawing.Color.Gray;
            this.txtUserName.BorderType = Galvivel.Windows.UIControl.TextBoxBorderType.Rectangle;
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
            this.txtValidateCode.BorderType = Galvivel.Windows.UIControl.TextBoxBorderType.Rectangle;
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
            // FrmRetrievePassword
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(460, 413);
            this.Controls.Add(this.lPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmRetrievePassword";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "重置密码";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmRetrievePassword_FormClosing);
            this.lPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private Galvivel.Windows.UIControl.LInputBox txtUserName;
        private Galvivel.Windows.UIControl.LInputBox txtValidateCode;
        private Galvivel.Windows.UIControl.LPanel lPanel1;
        private Galvivel.Windows.UIControl.LInputBox txtRePassword;
        private Galvivel.Windows.UIControl.LInputBox txtPassword;
        private Galvivel.Windows.UIControl.LLabel label1;
        private Galvivel.Windows.UIControl.LButton btnChange;
        private Galvivel.Windows.UIControl.LButton btnGetValidateCode;
        private System.Windows.Forms.Timer timer1;
    }
}
