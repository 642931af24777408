using System;
using System.Windows.Forms;
using Galvivel.Windows.UIControl;

namespace Galvivel.Windows.UICommon.UIFrames.Forms
{
    partial class FrmRegister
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
            this.txtUserName = new Galvivel.Windows.UIControl.LInputBox();
            this.txtValidateCode = new Galvivel.Windows.UIControl.LInputBox();
            this.lPanel1 = new Galvivel.Windows.UIControl.LPanel();
            this.panel5 = new Galvivel.Windows.UIControl.LPanel();
            this.lLabel5 = new Galvivel.Windows.UIControl.LLabel();
            this.lblPrivacy = new Galvivel.Windows.UIControl.LLabel();
            this.lblService = new Galvivel.Windows.UIControl.LLabel();
            this.lLabel3 = new Galvivel.Windows.UIControl.LLabel();
            this.btnGetValidateCode = new Galvivel.Windows.UIControl.LButton();
            this.btnRegister = new Galvivel.Windows.UIControl.LButton();
            this.label1 = new Galvivel.Windows.UIControl.LLabel();
            this.txtRePassword = new Galvivel.Windows.UIControl.LInputBox();
            this.txtPassword = new Galvivel.Windows.UIControl.LInputBox();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.lPanel1.SuspendLayout();
            this.panel5.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtUserName
            // 
            this.txtUserName.AnimateReadOnly = false;
            this.txtUserName.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.txtUserName.BorderColor = System.Drawing.Color.Gray;
            this.txtUserName.BorderType = Galvivel.Windows.UIControl.TextBoxBorderType.Bottom;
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
            this.txtUserName.PrefixText = "手  机  号  ";
            this.txtUserName.PrefixTextColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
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
            this.txtUserName.TextColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.txtUserName.TextColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.txtUserName.UseSystemPasswordChar = false;
            // 
            // txtValidateCode
            // 
            this.txtValidateCode.AnimateReadOnly = false;
            this.txtValidateCode.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.txtValidateCode.BorderColor = System.Drawing.Color.Gray;
            this.txtValidateCode.BorderType = Galvivel.Windows.UIControl.TextBoxBorderType.Bottom;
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
            this.txtValidateCode.PrefixText = "验  证  码  ";
            this.txtValidateCode.PrefixTextColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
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
            this.txtValidateCode.TextColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.txtValidateCode.TextColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.txtValidateCode.UseSystemPasswordChar = false;
            // 
            // lPanel1
            // 
            this.lPanel1.BackColor = System.Drawing.Color.White;
            this.lPanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lPanel1.Controls.Add(this.panel5);
            this.lPanel1.Controls.Add(this.btnGetValidateCode);
            this.lPanel1.Controls.Add(this.btnRegister);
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
            this.lPanel1.Size = new System.Drawing.Size(440, 428);
            this.lPanel1.TabIndex = 21;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.lLabel5);
            this.panel5.Controls.Add(this.lblPrivacy);
            this.panel5.Controls.Add(this.lblService);
            this.panel5.Controls.Add(this.lLabel3);
            this.panel5.Depth = 0;
            this.panel5.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel5.Location = new System.Drawing.Point(0, 382);
            this.panel5.Margin = new System.Windows.Forms.Padding(2);
            this.panel5.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(438, 44);
            this.panel5.TabIndex = 27;
            // 
            // lLabel5
            // 
            this.lLabel5.AutoSize = true;
            this.lLabel5.Depth = 0;
            this.lLabel5.Font = new System.Drawing.Font("HarmonyOS Sans SC", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lLabel5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.lLabel5.ForeColorDisabled = System.Drawing.Color.Empty;
            this.lLabel5.Location = new System.Drawing.Point(274, 11);
            this.lLabel5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lLabel5.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.lLabel5.Name = "lLabel5";
            this.lLabel5.Size = new System.Drawing.Size(17, 21);
            this.lLabel5.TabIndex = 24;
            this.lLabel5.Text = "和";
            this.lLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblPrivacy
            // 
            this.lblPrivacy.AutoSize = true;
            this.lblPrivacy.Depth = 0;
            this.lblPrivacy.Font = new System.Drawing.Font("HarmonyOS Sans SC", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblPrivacy.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.lblPrivacy.ForeColorDisabled = System.Drawing.Color.Empty;
            this.lblPrivacy.Location = new System.Drawing.Point(295, 11);
            this.lblPrivacy.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblPrivacy.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.lblPrivacy.Name = "lblPrivacy";
            this.lblPrivacy.Size = new System.Drawing.Size(97, 21);
            this.lblPrivacy.TabIndex = 23;
            this.lblPrivacy.Text = "《隐私协议》";
            this.lblPrivacy.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblPrivacy.Click += new System.EventHandler(this.lblPrivacy_Click_1);
            // 
            // lblService
            // 
            this.lblService.AutoSize = true;
            this.lblService.Depth = 0;
            this.lblService.Font = new System.Drawing.Font("HarmonyOS Sans SC", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblService.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.lblService.ForeColorDisabled = System.Drawing.Color.Empty;
            this.lblService.Location = new System.Drawing.Point(151, 11);
            this.lblService.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblService.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.lblService.Name = "lblService";
            this.lblService.Size = new System.Drawing.Size(129, 21);
            this.lblService.TabIndex = 22;
            this.lblService.Text = "《用户服务协议》";
            this.lblService.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblService.Click += new System.EventHandler(this.lblService_Click_1);
            // 
            // lLabel3
            // 
            this.lLabel3.AutoSize = true;
            this.lLabel3.Depth = 0;
            this.lLabel3.Font = new System.Drawing.Font("HarmonyOS Sans SC", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lLabel3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.lLabel3.ForeColorDisabled = System.Drawing.Color.Empty;
            this.lLabel3.Location = new System.Drawing.Point(37, 11);
            this.lLabel3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lLabel3.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.lLabel3.Name = "lLabel3";
            this.lLabel3.Size = new System.Drawing.Size(113, 21);
            this.lLabel3.TabIndex = 21;
            this.lLabel3.Text = "注册即代表同意";
            this.lLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnGetValidateCode
            // 
            this.btnGetValidateCode.AutoSize = false;
            this.btnGetValidateCode.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnGetValidateCode.BackColorDisabled = System.Drawing.Color.Empty;
            this.btnGetValidateCode.BackColorFill = System.Drawing.Color.Transparent;
            this.btnGetValidateCode.BackColorFocused = System.Drawing.Color.Transparent;
            this.btnGetValidateCode.BackColorHover = System.Drawing.Color.Transparent;
            this.btnGetValidateCode.BackgroudEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(101)))), ((int)(((byte)(31)))));
            this.btnGetValidateCode.BackgroudLinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.btnGetValidateCode.BackgroudStartColor = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(205)))), ((int)(((byte)(160)))));
            this.btnGetValidateCode.BorderColor = System.Drawing.Color.Empty;
            this.btnGetValidateCode.Depth = 0;
            this.btnGetValidateCode.DrawShadows = false;
            this.btnGetValidateCode.Font = new System.Drawing.Font("HarmonyOS Sans SC", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.btnGetValidateCode.FontType = Galvivel.Windows.UIControl.Common.FontManage.fontType.Default;
            this.btnGetValidateCode.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.btnGetValidateCode.ForeColorDisabled = System.Drawing.Color.Silver;
            this.btnGetValidateCode.ForeColorHover = System.Drawing.Color.FromArgb(((int)(((byte)(157)))), ((int)(((byte)(180)))), ((int)(((byte)(206)))));
            this.btnGetValidateCode.Icon = null;
            this.btnGetValidateCode.LinearGradientbackgroud = false;
            this.btnGetValidateCode.Location = new System.Drawing.Point(267, 33);
            this.btnGetValidateCode.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.btnGetValidateCode.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.btnGetValidateCode.Name = "btnGetValidateCode";
            this.btnGetValidateCode.Radius = 10F;
            this.btnGetValidateCode.Size = new System.Drawing.Size(147, 30);
            this.btnGetValidateCode.TabIndex = 26;
            this.btnGetValidateCode.Text = "发送验证码";
            this.btnGetValidateCode.Type = Galvivel.Windows.UIControl.LButton.GalvivelButtonType.Primary;
            this.btnGetValidateCode.UseVisualStyleBackColor = true;
            this.btnGetValidateCode.Click += new System.EventHandler(this.btnGetValidateCode_Click);
            // 
            // btnRegister
            // 
            this.btnRegister.AutoSize = false;
            this.btnRegister.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnRegister.BackColorDisabled = System.Drawing.Color.Empty;
            this.btnRegister.BackColorFill = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.btnRegister.BackColorFocused = System.Drawing.Color.FromArgb(((int)(((byte)(134)))), ((int)(((byte)(206)))), ((int)(((byte)(255)))));
            this.btnRegister.BackColorHover = System.Drawing.Color.FromArgb(((int)(((byte)(134)))), ((int)(((byte)(206)))), ((int)(((byte)(255)))));
            this.btnRegister.BackgroudEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(101)))), ((int)(((byte)(31)))));
            this.btnRegister.BackgroudLinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.btnRegister.BackgroudStartColor = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(205)))), ((int)(((byte)(160)))));
            this.btnRegister.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(134)))), ((int)(((byte)(206)))), ((int)(((byte)(255)))));
            this.btnRegister.Depth = 0;
            this.btnRegister.DrawShadows = false;
            this.btnRegister.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRegister.Font = new System.Drawing.Font("HarmonyOS Sans SC", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.btnRegister.FontType = Galvivel.Windows.UIControl.Common.FontManage.fontType.Default;
            this.btnRegister.ForeColor = System.Drawing.Color.White;
            this.btnRegister.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(178)))), ((int)(((byte)(181)))));
            this.btnRegister.ForeColorHover = System.Drawing.Color.White;
            this.btnRegister.Icon = null;
            this.btnRegister.LinearGradientbackgroud = false;
            this.btnRegister.Location = new System.Drawing.Point(41, 336);
            this.btnRegister.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.btnRegister.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.btnRegister.Name = "btnRegister";
            this.btnRegister.Radius = 20F;
            this.btnRegister.Size = new System.Drawing.Size(360, 40);
            this.btnRegister.TabIndex = 25;
            this.btnRegister.Text = "注册";
            this.btnRegister.Type = Galvivel.Windows.UIControl.LButton.GalvivelButtonType.Danger;
            this.btnRegister.UseVisualStyleBackColor = true;
            this.btnRegister.Click += new System.EventHandler(this.btnRegister_Click);
            // 
            // label1
            // 
            this.label1.Depth = 0;
            this.label1.Font = new System.Drawing.Font("HarmonyOS Sans SC", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label1.FontType = Galvivel.Windows.UIControl.Common.FontManage.fontType.Level1;
            this.label1.ForeColorDisabled = System.Drawing.Color.Empty;
            this.label1.Location = new System.Drawing.Point(48, 266);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(388, 65);
            this.label1.TabIndex = 24;
            this.label1.Text = "密码格式要求：\r\n8-16位，只能包含大小写字母, 数字以及特殊符号(!@#$%^&*)；\r\n其中字母、数字和特殊符号至少包含2种.";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            // 
            // txtRePassword
            // 
            this.txtRePassword.AnimateReadOnly = false;
            this.txtRePassword.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.txtRePassword.BorderColor = System.Drawing.Color.Gray;
            this.txtRePassword.BorderType = Galvivel.Windows.UIControl.TextBoxBorderType.Bottom;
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
            this.txtRePassword.PrefixTextColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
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
            this.txtRePassword.TextColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.txtRePassword.TextColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.txtRePassword.UseSystemPasswordChar = false;
            // 
            // txtPassword
            // 
            this.txtPassword.AnimateReadOnly = false;
            this.txtPassword.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.txtPassword.BorderColor = System.Drawing.Color.Gray;
            this.txtPassword.BorderType = Galvivel.Windows.UIControl.TextBoxBorderType.Bottom;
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
            this.txtPassword.PrefixText = "密        码  ";
            this.txtPassword.PrefixTextColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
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
            this.txtPassword.TextColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.txtPassword.TextColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.txtPassword.UseSystemPasswordChar = false;
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // FrmRegister
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(460, 450);
            this.Controls.Add(this.lPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmRegister";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "注册";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmRegister_FormClosing);
            this.lPanel1.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private UIControl.LInputBox txtUserName;
        private UIControl.LInputBox txtValidateCode;
        private UIControl.LPanel lPanel1;
        private UIControl.LLabel label1;
        private UIControl.LInputBox txtRePassword;
        private UIControl.LInputBox txtPassword;
        private UIControl.LButton btnRegister;
        private LButton btnGetValidateCode;
        private Timer timer1;
        private LPanel panel5;
        private LLabel lLabel5;
        private LLabel lblPrivacy;
        private LLabel lblService;
        private LLabel lLabel3;
    }
}
