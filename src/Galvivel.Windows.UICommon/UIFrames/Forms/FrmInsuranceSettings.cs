/*
 * Lets the user view and edit insurance settings that are stored in "insuranceSettings.json" under
 * "UserConfig". The constructor builds the controls, applies themed colours, then fills the two
 * drop-downs and loads any saved values into the fields. Clicking the button checks the fields in
 * a fixed order and stops at the first failure with a message box. If every check passes, it
 * writes the values back to the same file, passes the chosen area on to InsuranceConfigSettings,
 * and closes the form with OK.
 */
using Galvivel.Windows.MedicalInsurance.MedicalInsurance;
using Galvivel.Windows.UICommon.UIFrames.Common;

using System.Windows.Forms;
using Galvivel.Windows.UICommon.Resources;
using System.Text.RegularExpressions;
using Galvivel.Windows.Common.Utils;
using System.Collections.Generic;

namespace Galvivel.Windows.UICommon.UIFrames.Forms
{
	/// <summary>
	/// 医保设置
	/// </summary>
	public partial class FrmInsuranceSettings : Form
	{
		public FrmInsuranceSettings()
		{
			// Must run first, because every control set below is created here.
			this.InitializeComponent();

			this._dispatcher = new Dispatcher(this);

			// 设置窗口图标
			this.Icon = ResourceHelper.GetIcon("logo");

			// Resource colours replace the colours fixed in the designer, so the form follows the
			// shared theme.
			System.Drawing.Color mainColor = ResourceHelper.GetColor("color-button-background");
			System.Drawing.Color hoverColor = ResourceHelper.GetColor("color-button-hover");
			System.Drawing.Color disabledColor = ResourceHelper.GetColor("color-button-disabled");
			System.Drawing.Color prefixTextColor = ResourceHelper.GetColor("color-label");
			System.Drawing.Color ckbTextColor = ResourceHelper.GetColor("color-linkbutton");

			this.btnRegister.BackColorFill = mainColor;
			this.btnRegister.BackColorFocused = mainColor;
			this.btnRegister.BackColorHover = hoverColor;
			this.btnRegister.BorderColor = mainColor;
			// Disabled text keeps the normal text colour, so only the fill shows that the button
			// is disabled.
			this.btnRegister.ForeColorDisabled = this.btnRegister.ForeColor;
			this.btnRegister.BackColorDisabled = disabledColor;

			this.textInsureCode.PrefixTextColor = prefixTextColor;
			this.textInstitutionName.PrefixTextColor = prefixTextColor;
			this.lLabel1.ForeColor = prefixTextColor;
			this.lLabel2.ForeColor = prefixTextColor;
			this.textInstitutionId.PrefixTextColor = prefixTextColor;
			this.textProxyIp.PrefixTextColor = prefixTextColor;
			this.textInsuranceApiUrl.PrefixTextColor = prefixTextColor;
			this.textElectronicVoucherUrl.PrefixTextColor = prefixTextColor;
			this.textElectronicPrescriptionUrl.PrefixTextColor = prefixTextColor;
			this.ckbUseProxy.ForeColor = ckbTextColor;

			// Runs last, after the controls are built and styled, so saved values land in ready
			// controls.
			this.LoadData();
		}

		/// <summary>
		/// 加载缓存信息
		/// </summary>
		private void LoadData()
		{
			// Removes the designer-added entries so that the bound list alone fills the box.
			this.comArea.Items.Clear();
			// The "Unknow" entry is a placeholder; the save check rejects it by its display text
			// "请选择".
			var areaList = new List<Item> { new Item() { value = "Unknow", name = "请选择" }, new Item() { value = "JiLin", name = "吉林" }, new Item() { value = "ShanXi", name = "山西" }, new Item() { value = "GuangXi", name = "广西" } };
			this.comArea.DataSource = areaList;
			this.comArea.DisplayMember = "name";
			this.comArea.ValueMember = "value";

			this.comInstitutionType.Items.Clear();
			// The stored value differs from the display order: 药店 saves as "2" and 诊所 as "1".
			var institutionTypeList = new List<Item> { new Item() { value = "2", name = "药店" }, new Item() { value = "1", name = "诊所" } };
			this.comInstitutionType.DataSource = institutionTypeList;
			this.comInstitutionType.DisplayMember = "name";
			this.comInstitutionType.ValueMember = "value";

			var models = ConfigHelper.ReadConfig<InsuranceSettingsModel>("UserConfig", "insuranceSettings.json");
			// With no saved config, the fields stay empty and the drop-downs keep their bound
			// default.
			if (models != null)
			{
				this.comArea.SelectedValue = models.area;
				this.textInstitutionId.Text = models.institutionId;
				this.textInstitutionName.Text = models.institutionName;
				this.textInsureCode.Text = models.insureCode;
				this.ckbUseProxy.Checked = models.useProxy;
				// A null type is skipped, so the drop-down keeps its current selection.
				if (models.institutionType != null)
				{
					this.comInstitutionType.SelectedValue = models.institutionType;
				}
				this.textProxyIp.Text = models.proxyIp;
				this.textInsuranceApiUrl.Text = models.insuranceApiUrl;
				this.textElectronicVoucherUrl.Text = models.electronicVoucherUrl;
				this.textElectronicPrescriptionUrl.Text = models.electronicPrescriptionUrl;
			}
		}

		/// <summary>
		/// 保存设置
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnRegister_Click(object sender, System.EventArgs e)
		{
			// Accepts one character from the class followed by exactly eleven digits, twelve in
			// all, which matches the box's MaxLength of 12.
			var regex = new Regex(@"^[P|H]{1}\d{11}$");

			if (string.IsNullOrEmpty(this.textInsureCode.Text) || !regex.IsMatch(this.textInsureCode.Text))
			{
				MessageBox.Show("请输入正确的医保机构编码！");
				return;
			}
			if (string.IsNullOrEmpty(this.textInstitutionName.Text))
			{
				MessageBox.Show("请输入医保机构名称！");
				return;
			}
			if (string.IsNullOrEmpty(this.textInstitutionId.Text))
			{
				MessageBox.Show("请输入药店/诊所ID！");
				return;
			}
			if ((string.IsNullOrEmpty(this.comArea.Text)) || this.comArea.Text == "请选择")
			{
				MessageBox.Show("请选择医保区域！");
				return;
			}
			// The proxy address is required only while the proxy box is ticked; otherwise it may
			// be empty and is still saved.
			if (this.ckbUseProxy.Checked && string.IsNullOrEmpty(this.textProxyIp.Text))
			{
				MessageBox.Show("请输入代理地址，格式：http://192.168.3.5:8889/getAppProxyData！");
				return;
			}
			if (string.IsNullOrEmpty(this.textInsuranceApiUrl.Text))
			{
				MessageBox.Show("请输入医保接口地址！");
				return;
			}
			if (string.IsNullOrEmpty(this.textElectronicVoucherUrl.Text))
			{
				MessageBox.Show("请输入医保电子凭证接口接口地址！");
				return;
			}
			if (string.IsNullOrEmpty(this.textElectronicPrescriptionUrl.Text))
			{
				MessageBox.Show("请输入医保电子处方接口地址！");
				return;
			}
			// The area value is read from the bound Item so that it can be turned into an
			// InsuranceArea below.
			var selectItem = this.comArea.SelectedItem as Item;
			var area = selectItem.value;

			var model = new InsuranceSettingsModel()
			{
				area = this.comArea.SelectedValue as string,
				institutionId = this.textInstitutionId.Text,
				institutionName = this.textInstitutionName.Text,
				insureCode = this.textInsureCode.Text,
				useProxy = this.ckbUseProxy.Checked,
				institutionType = this.comInstitutionType.SelectedValue as string,
				proxyIp = this.textProxyIp.Text,
				insuranceApiUrl = this.textInsuranceApiUrl.Text,
				electronicVoucherUrl = this.textElectronicVoucherUrl.Text,
				electronicPrescriptionUrl = this.textElectronicPrescriptionUrl.Text
			};


			// The config is saved before InitConfigSettings is called. The call takes the new area
			// and the version values already held by InsuranceContext.
			ConfigHelper.SaveConfig<InsuranceSettingsModel>("UserConfig", "insuranceSettings.json", model);
			InsuranceConfigSettings.InitConfigSettings(area.ConvertStringToEnum<InsuranceArea>(), InsuranceContext.Instance.InsuranceSetting.Version, InsuranceContext.Instance.InsuranceSetting.InnerVerion, false);
			// Setting DialogResult to OK tells a caller that used ShowDialog that the settings
			// were saved; the early returns above leave it unset.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
	}
}
