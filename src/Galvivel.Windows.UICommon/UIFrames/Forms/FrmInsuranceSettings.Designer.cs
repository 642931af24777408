namespace Galvivel.Windows.UICommon.UIFrames.Forms
{
	partial class FrmInsuranceSettings
	{
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		/// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
		protected override void Dispose(bool disposing)
		{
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
			this.textInsureCode = new Galvivel.Windows.UIControl.LInputBox();
			this.textInstitutionName = new Galvivel.Windows.UIControl.LInputBox();
			this.lPanel1 = new Galvivel.Windows.UIControl.LPanel();
            this.btnRegister = new Galvivel.Windows.UIControl.LButton();
			this.textInsuranceApiUrl = new Galvivel.Windows.UIControl.LInputBox();
			this.textProxyIp = new Galvivel.Windows.UIControl.LInputBox();
			this.textInstitutionId = new Galvivel.Windows.UIControl.LInputBox();
			this.ckbUseProxy = new Galvivel.Windows.UIControl.LCheckbox();
			this.textElectronicVoucherUrl = new Galvivel.Windows.UIControl.LInputBox();
			this.textElectronicPrescriptionUrl = new Galvivel.Windows.UIControl.LInputBox();
			this.lLabel1 = new Galvivel.Windows.UIControl.LLabel();
			this.lLabel2 = new Galvivel.Windows.UIControl.LLabel();
			this.comInstitutionType = new System.Windows.Forms.ComboBox();
			this.comArea = new System.Windows.Forms.ComboBox();
			this.lPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// textInsureCode
			// 
			this.textInsureCode.AnimateReadOnly = false;
			this.textInsureCode.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.textInsureCode.BorderColor = System.Drawing.Color.Gray;
			this.textInsureCode.BorderType = Galvivel.Windows.UIControl.TextBoxBorderType.All;
			this.textInsureCode.BoxBackColor = System.Drawing.Color.White;
			this.textInsureCode.BoxBackColorDisabled = System.Drawing.Color.Empty;
			this.textInsureCode.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
			this.textInsureCode.Depth = 0;
			this.textInsureCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.textInsureCode.HideSelection = true;
			this.textInsureCode.Hint = "请输入P或H开头的12位编码";
			this.textInsureCode.HintTextColor = System.Drawing.Color.Silver;
			this.textInsureCode.Location = new System.Drawing.Point(32, 9);
			this.textInsureCode.Margin = new System.Windows.Forms.Padding(2);
			this.textInsureCode.MaxLength = 12;
			this.textInsureCode.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
			this.textInsureCode.Name = "textInsureCode";
			this.textInsureCode.PasswordChar = '\0';
			this.textInsureCode.PrefixText = "医保机构编码  ";
			this.textInsureCode.PrefixTextColor = System.Drawing.Color.FromArgb(((int) (((byte) (48)))), ((int) (((byte) (48)))), ((int) (((byte) (48)))));
			this.textInsureCode.PrefixTextColorDisabled = System.Drawing.Color.Silver;
			this.textInsureCode.ReadOnly = false;
			this.textInsureCode.SelectedText = "";
			this.textInsureCode.SelectionLength = 0;
			this.textInsureCode.SelectionStart = 0;
			this.textInsureCode.ShortcutsEnabled = true;
			this.textInsureCode.Size = new System.Drawing.Size(486, 48);
			this.textInsureCode.TabIndex = 16;
			this.textInsureCode.TabStop = false;
			this.textInsureCode.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.textInsureCode.TextColor = System.Drawing.Color.FromArgb(((int) (((byte) (48)))), ((int) (((byte) (48)))), ((int) (((byte) (48)))));
			this.textInsureCode.TextColorDisabled = System.Drawing.Color.FromArgb(((int) (((byte) (224)))), ((int) (((byte) (224)))), ((int) (((byte) (224)))));
			this.textInsureCode.UseSystemPasswordChar = false;
			// 
			// textInstitutionName
			// 
			this.textInstitutionName.AnimateReadOnly = false;
			this.textInstitutionName.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.textInstitutionName.BorderColor = System.Drawing.Color.Gray;
			this.textInstitutionName.BorderType = Galvivel.Windows.UIControl.TextBoxBorderType.All;
			this.textInstitutionName.BoxBackColor = System.Drawing.Color.White;
			this.textInstitutionName.BoxBackColorDisabled = System.Drawing.Color.Empty;
			this.textInstitutionName.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
			this.textInstitutionName.Depth = 0;
			this.textInstitutionName.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.textInstitutionName.HideSelection = true;
			this.textInstitutionName.Hint = "请输入药店或诊所全称";
			this.textInstitutionName.HintTextColor = System.Drawing.Color.Silver;
			this.textInstitutionName.Location = new System.Drawing.Point(32, 61);
			this.textInstitutionName.Margin = new System.Windows.Forms.Padding(2);
			this.textInstitutionName.MaxLength = 100;
			this.textInstitutionName.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
			this.textInstitutionName.Name = "textInstitutionName";
			this.textInstitutionName.PasswordChar = '\0';
			this.textInstitutionName.PrefixText = "医保机构名称  ";
			this.textInstitutionName.PrefixTextColor = System.Drawing.Color.FromArgb(((int) (((byte) (48)))), ((int) (((byte) (48)))), ((int) (((byte) (48)))));
			this.textInstitutionName.PrefixTextColorDisabled = System.Drawing.Color.Silver;
			this.textInstitutionName.ReadOnly = false;
			this.textInstitutionName.SelectedText = "";
			this.textInstitutionName.SelectionLength = 0;
			this.textInstitutionName.SelectionStart = 0;
			this.textInstitutionName.ShortcutsEnabled = true;
			this.textInstitutionName.Size = new System.Drawing.Size(486, 48);
			this.textInstitutionName.TabIndex = 20;
			this.textInstitutionName.TabStop = false;
			this.textInstitutionName.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.textInstitutionName.TextColor = System.Drawing.Color.FromArgb(((int) (((byte) (48)))), ((int) (((byte) (48)))), ((int) (((byte) (48)))));
			this.textInstitutionName.TextColorDisabled = System.Drawing.Color.FromArgb(((int) (((byte) (224)))), ((int) (((byte) (224)))), ((int) (((byte) (224)))));
			this.textInstitutionName.UseSystemPasswordChar = false;
			// 
			// lPanel1
			// 
			this.lPanel1.BackColor = System.Drawing.Color.White;
			this.lPanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lPanel1.Controls.Add(this.comArea);
			this.lPanel1.Controls.Add(this.comInstitutionType);
			this.lPanel1.Controls.Add(this.lLabel2);
			this.lPanel1.Controls.Add(this.lLabel1);
			this.lPanel1.Controls.Add(this.textElectronicPrescriptionUrl);
			this.lPanel1.Controls.Add(this.textElectronicVoucherUrl);
			this.lPanel1.Controls.Add(this.ckbUseProxy);
			this.lPanel1.Controls.Add(this.textInstitutionId);
            this.lPanel1.Controls.Add(this.btnRegister);
            this.lPanel1.Controls.Add(this.textInsuranceApiUrl);
			this.lPanel1.Controls.Add(this.textProxyIp);
			this.lPanel1.Controls.Add(this.textInsureCode);
			this.lPanel1.Controls.Add(this.textInstitutionName);
			this.lPanel1.Depth = 0;
			this.lPanel1.Location = new System.Drawing.Point(11, 12);
			this.lPanel1.Margin = new System.Windows.Forms.Padding(10);
			this.lPanel1.MouseState = Galvivel.Windows.UIControl.Common.MouseState.OUT;
			this.lPanel1.Name = "lPanel1";
			this.lPanel1.Size = new System.Drawing.Size(547, 504);
			this.lPanel1.TabIndex = 21;
            // 
            // btnRegister
            // 
            this.btnRegister.AutoSize = false;
            this.btnRegister.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnRegister.BackColorDisabled = System.Drawing.Color.Empty;
            this.btnRegister.BackColorFill = System.Drawing.Color.FromArgb(255, 128, 128);
            this.btnRegister.BackColorFocused = System.Drawing.Color.FromArgb(134, 206, 255);
            this.btnRegister.BackColorHover = System.Drawing.Color.FromArgb(134, 206, 255);
            this.btnRegister.BorderColor = System.Drawing.Color.FromArgb(134, 206, 255);
            this.btnRegister.Depth = 0;
            this.btnRegister.DrawShadows = false;
            this.btnRegister.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRegister.Font = new System.Drawing.Font("HarmonyOS Sans SC", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.btnRegister.FontType = Galvivel.Windows.UIControl.Common.FontManage.fontType.概况标题;
            this.btnRegister.ForeColor = System.Drawing.Color.White;
            this.btnRegister.ForeColorDisabled = System.Drawing.Color.FromArgb(173, 178, 181);
            this.btnRegister.ForeColorHover = System.Drawing.Color.White;
            this.btnRegister.Icon = null;
            this.btnRegister.Location = new System.Drawing.Point(106, 440);
            this.btnRegister.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.btnRegister.MouseState = Galvivel.Windows.UIControl.Common.MouseState.OUT;
            this.btnRegister.Name = "btnRegister";
            this.btnRegister.Radius = 20F;
            this.btnRegister.Size = new System.Drawing.Size(360, 40);
            this.btnRegister.TabIndex = 25;
            this.btnRegister.Text = "完成";
            this.btnRegister.Type = Galvivel.Windows.UIControl.LButton.GalvivelButtonType.Large;
            this.btnRegister.UseVisualStyleBackColor = true;
            this.btnRegister.Click += new System.EventHandler(this.btnRegister_Click);
            // 
            // textInsuranceApiUrl
            // 
            this.textInsuranceApiUrl.AnimateReadOnly = false;
            this.textInsuranceApiUrl.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.textInsuranceApiUrl.BorderColor = System.Drawing.Color.Gray;
            this.textInsuranceApiUrl.BorderType = Galvivel.Windows.UIControl.TextBoxBorderType.All;
            this.textInsuranceApiUrl.BoxBackColor = System.Drawing.Color.White;
            this.textInsuranceApiUrl.BoxBackColorDisabled = System.Drawing.Color.Empty;
            this.textInsuranceApiUrl.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.textInsuranceApiUrl.Depth = 0;
            this.textInsuranceApiUrl.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.textInsuranceApiUrl.HideSelection = true;
            this.textInsuranceApiUrl.Hint = "请输入医保接口地址";
            this.textInsuranceApiUrl.HintTextColor = System.Drawing.Color.Silver;
            this.textInsuranceApiUrl.Location = new System.Drawing.Point(32, 264);
            this.textInsuranceApiUrl.Margin = new System.Windows.Forms.Padding(2);
            this.textInsuranceApiUrl.MaxLength = 100;
            this.textInsuranceApiUrl.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.textInsuranceApiUrl.Name = "textInsuranceApiUrl";
            this.textInsuranceApiUrl.PasswordChar = '\0';
            this.textInsuranceApiUrl.PrefixText = "医保接口地址  ";
            this.textInsuranceApiUrl.PrefixTextColor = System.Drawing.Color.FromArgb(((int) (((byte) (48)))), ((int) (((byte) (48)))), ((int) (((byte) (48)))));
            this.textInsuranceApiUrl.PrefixTextColorDisabled = System.Drawing.Color.Silver;
            this.textInsuranceApiUrl.ReadOnly = false;
            this.textInsuranceApiUrl.SelectedText = "";
            this.textInsuranceApiUrl.SelectionLength = 0;
            this.textInsuranceApiUrl.SelectionStart = 0;
            this.textInsuranceApiUrl.ShortcutsEnabled = true;
            this.textInsuranceApiUrl.Size = new System.Drawing.Size(486, 48);
            this.textInsuranceApiUrl.TabIndex = 22;
            this.textInsuranceApiUrl.TabStop = false;
            this.textInsuranceApiUrl.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.textInsuranceApiUrl.TextColor = System.Drawing.Color.FromArgb(((int) (((byte) (48)))), ((int) (((byte) (48)))), ((int) (((byte) (48)))));
            this.textInsuranceApiUrl.TextColorDisabled = System.Drawing.Color.FromArgb(((int) (((byte) (224)))), ((int) (((byte) (224)))), ((int) (((byte) (224)))));
            this.textInsuranceApiUrl.UseSystemPasswordChar = false;
            // 
            // textProxyIp
            // 
            this.textProxyIp.AnimateReadOnly = false;
            this.textProxyIp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.textProxyIp.BorderColor = System.Drawing.Color.Gray;
            this.textProxyIp.BorderType = Galvivel.Windows.UIControl.TextBoxBorderType.All;
            this.textProxyIp.BoxBackColor = System.Drawing.Color.White;
            this.textProxyIp.BoxBackColorDisabled = System.Drawing.Color.Empty;
            this.textProxyIp.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.textProxyIp.Depth = 0;
            this.textProxyIp.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.textProxyIp.HideSelection = true;
            this.textProxyIp.Hint = "请输入云药房或云诊室一体机代理地址";
            this.textProxyIp.HintTextColor = System.Drawing.Color.Silver;
            this.textProxyIp.Location = new System.Drawing.Point(142, 212);
            this.textProxyIp.Margin = new System.Windows.Forms.Padding(2);
            this.textProxyIp.MaxLength = 100;
            this.textProxyIp.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.textProxyIp.Name = "textProxyIp";
            this.textProxyIp.PasswordChar = '\0';
            this.textProxyIp.PrefixText = "代理地址  ";
            this.textProxyIp.PrefixTextColor = System.Drawing.Color.FromArgb(((int) (((byte) (48)))), ((int) (((byte) (48)))), ((int) (((byte) (48)))));
            this.textProxyIp.PrefixTextColorDisabled = System.Drawing.Color.Silver;
            this.textProxyIp.ReadOnly = false;
            this.textProxyIp.SelectedText = "";
            this.textProxyIp.SelectionLength = 0;
            this.textProxyIp.SelectionStart = 0;
            this.textProxyIp.ShortcutsEnabled = true;
            this.textProxyIp.Size = new System.Drawing.Size(376, 48);
            this.textProxyIp.TabIndex = 21;
            this.textProxyIp.TabStop = false;
            this.textProxyIp.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.textProxyIp.TextColor = System.Drawing.Color.FromArgb(((int) (((byte) (48)))), ((int) (((byte) (48)))), ((int) (((byte) (48)))));
            this.textProxyIp.TextColorDisabled = System.Drawing.Color.FromArgb(((int) (((byte) (224)))), ((int) (((byte) (224)))), ((int) (((byte) (224)))));
            this.textProxyIp.UseSystemPasswordChar = false;
            // 
            // textInstitutionId
            // 
            this.textInstitutionId.AnimateReadOnly = false;
            this.textInstitutionId.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.textInstitutionId.BorderColor = System.Drawing.Color.Gray;
            this.textInstitutionId.BorderType = Galvivel.Windows.UIControl.TextBoxBorderType.All;
            this.textInstitutionId.BoxBackColor = System.Drawing.Color.White;
            this.textInstitutionId.BoxBackColorDisabled = System.Drawing.Color.Empty;
            this.textInstitutionId.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.textInstitutionId.Depth = 0;
            this.textInstitutionId.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.textInstitutionId.HideSelection = true;
            this.textInstitutionId.Hint = "请输入云药房或云诊室ID";
            this.textInstitutionId.HintTextColor = System.Drawing.Color.Silver;
            this.textInstitutionId.Location = new System.Drawing.Point(32, 159);
            this.textInstitutionId.Margin = new System.Windows.Forms.Padding(2);
            this.textInstitutionId.MaxLength = 100;
            this.textInstitutionId.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.textInstitutionId.Name = "textInstitutionId";
            this.textInstitutionId.PasswordChar = '\0';
            this.textInstitutionId.PrefixText = "药店/诊所ID     ";
            this.textInstitutionId.PrefixTextColor = System.Drawing.Color.FromArgb(((int) (((byte) (48)))), ((int) (((byte) (48)))), ((int) (((byte) (48)))));
            this.textInstitutionId.PrefixTextColorDisabled = System.Drawing.Color.Silver;
            this.textInstitutionId.ReadOnly = false;
            this.textInstitutionId.SelectedText = "";
            this.textInstitutionId.SelectionLength = 0;
            this.textInstitutionId.SelectionStart = 0;
            this.textInstitutionId.ShortcutsEnabled = true;
            this.textInstitutionId.Size = new System.Drawing.Size(486, 48);
            this.textInstitutionId.TabIndex = 26;
            this.textInstitutionId.TabStop = false;
            this.textInstitutionId.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.textInstitutionId.TextColor = System.Drawing.Color.FromArgb(((int) (((byte) (48)))), ((int) (((byte) (48)))), ((int) (((byte) (48)))));
            this.textInstitutionId.TextColorDisabled = System.Drawing.Color.FromArgb(((int) (((byte) (224)))), ((int) (((byte) (224)))), ((int) (((byte) (224)))));
            this.textInstitutionId.UseSystemPasswordChar = false;
            // 
            // ckbUseProxy
            // 
            this.ckbUseProxy.AutoSize = true;
            this.ckbUseProxy.Depth = 0;
            this.ckbUseProxy.ForeColorDisabled = System.Drawing.Color.Empty;
            this.ckbUseProxy.Location = new System.Drawing.Point(41, 217);
            this.ckbUseProxy.Margin = new System.Windows.Forms.Padding(0);
            this.ckbUseProxy.MouseLocation = new System.Drawing.Point(-1, -1);
            this.ckbUseProxy.MouseState = Galvivel.Windows.UIControl.Common.MouseState.OUT;
            this.ckbUseProxy.Name = "ckbUseProxy";
            this.ckbUseProxy.ReadOnly = false;
            this.ckbUseProxy.Ripple = true;
            this.ckbUseProxy.Size = new System.Drawing.Size(99, 37);
            this.ckbUseProxy.TabIndex = 27;
            this.ckbUseProxy.Text = "使用代理";
            this.ckbUseProxy.TextColor = System.Drawing.Color.FromArgb(((int) (((byte) (48)))), ((int) (((byte) (48)))), ((int) (((byte) (48)))));
            this.ckbUseProxy.TextColorDisabled = System.Drawing.Color.Empty;
            this.ckbUseProxy.UseVisualStyleBackColor = true;
            // 
            // textElectronicVoucherUrl
            // 
            this.textElectronicVoucherUrl.AnimateReadOnly = false;
            this.textElectronicVoucherUrl.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.textElectronicVoucherUrl.BorderColor = System.Drawing.Color.Gray;
            this.textElectronicVoucherUrl.BorderType = Galvivel.Windows.UIControl.TextBoxBorderType.All;
            this.textElectronicVoucherUrl.BoxBackColor = System.Drawing.Color.White;
            this.textElectronicVoucherUrl.BoxBackColorDisabled = System.Drawing.Color.Empty;
            this.textElectronicVoucherUrl.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.textElectronicVoucherUrl.Depth = 0;
            this.textElectronicVoucherUrl.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.textElectronicVoucherUrl.HideSelection = true;
            this.textElectronicVoucherUrl.Hint = "请输入医保电子凭证接口接口地址";
            this.textElectronicVoucherUrl.HintTextColor = System.Drawing.Color.Silver;
            this.textElectronicVoucherUrl.Location = new System.Drawing.Point(32, 316);
            this.textElectronicVoucherUrl.Margin = new System.Windows.Forms.Padding(2);
            this.textElectronicVoucherUrl.MaxLength = 100;
            this.textElectronicVoucherUrl.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.textElectronicVoucherUrl.Name = "textElectronicVoucherUrl";
            this.textElectronicVoucherUrl.PasswordChar = '\0';
            this.textElectronicVoucherUrl.PrefixText = "电子凭证接口  ";
            this.textElectronicVoucherUrl.PrefixTextColor = System.Drawing.Color.FromArgb(((int) (((byte) (48)))), ((int) (((byte) (48)))), ((int) (((byte) (48)))));
            this.textElectronicVoucherUrl.PrefixTextColorDisabled = System.Drawing.Color.Silver;
            this.textElectronicVoucherUrl.ReadOnly = false;
            this.textElectronicVoucherUrl.SelectedText = "";
            this.textElectronicVoucherUrl.SelectionLength = 0;
            this.textElectronicVoucherUrl.SelectionStart = 0;
            this.textElectronicVoucherUrl.ShortcutsEnabled = true;
            this.textElectronicVoucherUrl.Size = new System.Drawing.Size(486, 48);
            this.textElectronicVoucherUrl.TabIndex = 28;
            this.textElectronicVoucherUrl.TabStop = false;
            this.textElectronicVoucherUrl.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.textElectronicVoucherUrl.TextColor = System.Drawing.Color.FromArgb(((int) (((byte) (48)))), ((int) (((byte) (48)))), ((int) (((byte) (48)))));
            this.textElectronicVoucherUrl.TextColorDisabled = System.Drawing.Color.FromArgb(((int) (((byte) (224)))), ((int) (((byte) (224)))), ((int) (((byte) (224)))));
            this.textElectronicVoucherUrl.UseSystemPasswordChar = false;
            // 
            // textElectronicPrescriptionUrl
            // 
            this.textElectronicPrescriptionUrl.AnimateReadOnly = false;
            this.textElectronicPrescriptionUrl.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.textElectronicPrescriptionUrl.BorderColor = System.Drawing.Color.Gray;
            this.textElectronicPrescriptionUrl.BorderType = Galvivel.Windows.UIControl.TextBoxBorderType.All;
            this.textElectronicPrescriptionUrl.BoxBackColor = System.Drawing.Color.White;
            this.textElectronicPrescriptionUrl.BoxBackColorDisabled = System.Drawing.Color.Empty;
            this.textElectronicPrescriptionUrl.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.textElectronicPrescriptionUrl.Depth = 0;
            this.textElectronicPrescriptionUrl.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.textElectronicPrescriptionUrl.HideSelection = true;
            this.textElectronicPrescriptionUrl.Hint = "请输入医保电子处方接口地址";
            this.textElectronicPrescriptionUrl.HintTextColor = System.Drawing.Color.Silver;
            this.textElectronicPrescriptionUrl.Location = new System.Drawing.Point(32, 368);
            this.textElectronicPrescriptionUrl.Margin = new System.Windows.Forms.Padding(2);
            this.textElectronicPrescriptionUrl.MaxLength = 100;
            this.textElectronicPrescriptionUrl.MouseState = Galvivel.Windows.UIControl.Common.MouseState.HOVER;
            this.textElectronicPrescriptionUrl.Name = "textElectronicPrescriptionUrl";
            this.textElectronicPrescriptionUrl.PasswordChar = '\0';
            this.textElectronicPrescriptionUrl.PrefixText = "电子处方接口  ";
            this.textElectronicPrescriptionUrl.PrefixTextColor = System.Drawing.Color.FromArgb(((int) (((byte) (48)))), ((int) (((byte) (48)))), ((int) (((byte) (48)))));
            this.textElectronicPrescriptionUrl.PrefixTextColorDisabled = System.Drawing.Color.Silver;
            this.textElectronicPrescriptionUrl.ReadOnly = false;
            this.textElectronicPrescriptionUrl.SelectedText = "";
            this.textElectronicPrescriptionUrl.SelectionLength = 0;
            this.textElectronicPrescriptionUrl.SelectionStart = 0;
            this.textElectronicPrescriptionUrl.ShortcutsEnabled = true;
            this.textElectronicPrescriptionUrl.Size = new System.Drawing.Size(486, 48);
            this.textElectronicPrescriptionUrl.TabIndex = 29;
            this.textElectronicPrescriptionUrl.TabStop = false;
            this.textElectronicPrescriptionUrl.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.textElectronicPrescriptionUrl.TextColor = System.Drawing.Color.FromArgb(((int) (((byte) (48)))), ((int) (((byte) (48)))), ((int) (((byte) (48)))));
            this.textElectronicPrescriptionUrl.TextColorDisabled = System.Drawing.Color.FromArgb(((int) (((byte) (224)))), ((int) (((byte) (224)))), ((int) (((byte) (224)))));
            this.textElectronicPrescriptionUrl.UseSystemPasswordChar = false;
            // 
            // lLabel1
            // 
            this.lLabel1.AutoSize = true;
            this.lLabel1.Depth = 0;
            this.lLabel1.Font = new System.Drawing.Font("HarmonyOS Sans SC", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lLabel1.ForeColorDisabled = System.Drawing.Color.Empty;
            this.lLabel1.Location = new System.Drawing.Point(47, 127);
            this.lLabel1.MouseState = Galvivel.Windows.UIControl.Common.MouseState.OUT;
            this.lLabel1.Name = "lLabel1";
            this.lLabel1.Size = new System.Drawing.Size(97, 21);
            this.lLabel1.TabIndex = 30;
            this.lLabel1.Text = "医药机构类型";
            this.lLabel1.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            // 
            // lLabel2
            // 
            this.lLabel2.AutoSize = true;
            this.lLabel2.Depth = 0;
            this.lLabel2.Font = new System.Drawing.Font("HarmonyOS Sans SC", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lLabel2.ForeColorDisabled = System.Drawing.Color.Empty;
            this.lLabel2.Location = new System.Drawing.Point(288, 127);
            this.lLabel2.MouseState = Galvivel.Windows.UIControl.Common.MouseState.OUT;
            this.lLabel2.Name = "lLabel2";
            this.lLabel2.Size = new System.Drawing.Size(65, 21);
            this.lLabel2.TabIndex = 31;
            this.lLabel2.Text = "医保区域";
            this.lLabel2.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            // 
            // comInstitutionType
            // 
            this.comInstitutionType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comInstitutionType.FormattingEnabled = true;
            this.comInstitutionType.Items.AddRange(new object[] {
            "药店",
            "诊所"});
            this.comInstitutionType.Location = new System.Drawing.Point(151, 127);
            this.comInstitutionType.Name = "comInstitutionType";
            this.comInstitutionType.Size = new System.Drawing.Size(121, 20);
            this.comInstitutionType.TabIndex = 32;
            // 
            // comArea
            // 
            this.comArea.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comArea.FormattingEnabled = true;
            this.comArea.Items.AddRange(new object[] {
            "药店",
            "诊所"});
            this.comArea.Location = new System.Drawing.Point(359, 127);
            this.comArea.Name = "comArea";
            this.comArea.Size = new System.Drawing.Size(121, 20);
            this.comArea.TabIndex = 33;
            // 
            // FrmInsuranceSettings
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(568, 526);
            this.Controls.Add(this.lPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmInsuranceSettings";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "示例医保";
            this.lPanel1.ResumeLayout(false);
            this.lPanel1.PerformLayout();
            this.ResumeLayout(false);
		}

		#endregion

        private Galvivel.Windows.UICommon.UIFrames.Common.Dispatcher _dispatcher;
        private Galvivel.Windows.UICommon.UIFrames.Common.ToastDialog _toastDialog;

        private Galvivel.Windows.UIControl.LInputBox textInsureCode;
        private Galvivel.Windows.UIControl.LInputBox textInstitutionName;
		private Galvivel.Windows.UIControl.LPanel lPanel1;
        private Galvivel.Windows.UIControl.LInputBox textInsuranceApiUrl;
		private Galvivel.Windows.UIControl.LInputBox textProxyIp;
		private Galvivel.Windows.UIControl.LButton btnRegister;
		private Galvivel.Windows.UIControl.LInputBox textInstitutionId;
		private Galvivel.Windows.UIControl.LInputBox textElectronicPrescriptionUrl;
		private Galvivel.Windows.UIControl.LInputBox textElectronicVoucherUrl;
		private Galvivel.Windows.UIControl.LCheckbox ckbUseProxy;
		private System.Windows.Forms.ComboBox comInstitutionType;
		private Galvivel.Windows.UIControl.LLabel lLabel2;
		private Galvivel.Windows.UIControl.LLabel lLabel1;
		private System.Windows.Forms.ComboBox comArea;
	}
}
