using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common.Enums;
using Galvivel.Windows.MedicalInsurance.MedicalInsurance;
using Galvivel.Windows.Models.HttpInput.Login;
using Galvivel.Windows.UIControl;
using Galvivel.Windows.UICommon.Resources;
using Galvivel.Windows.UICommon.UIFrames.Common;
using Galvivel.Windows.Contract.Enums;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Galvivel.Windows.UICommon.UIFrames.Forms
{
    /// <summary>
    /// 医保客户端登录：读医保设置、初始化医保库，用医保人员账号（medical_person）登录
    /// </summary>
    public class FrmInsuranceLogin : LForm
    {
        private readonly LInputBox txtAccount;
        private readonly LInputBox txtPassword;
        private readonly LButton btnLogin;
        private readonly LinkLabel lnkSettings;
        private readonly ToastDialog _toastDialog = new ToastDialog();

        /// <summary>
        /// Controls are placed by absolute Bounds inside the fixed 420x300 client area, so resizing
        /// the form does not move them.
        /// </summary>
        public FrmInsuranceLogin(AppClientType appClientType, string appName, string webAppName)
        {
            Text = appName;
            Icon = ResourceHelper.GetIcon("logo");
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(420, 300);
            txtAccount = new LInputBox { Name = "txtAccount", Hint = "请输入账号", Bounds = new Rectangle(60, 80, 300, 40) };
            txtPassword = new LInputBox { Name = "txtPassword", Hint = "请输入密码", PasswordChar = '*', Bounds = new Rectangle(60, 140, 300, 40) };
            btnLogin = new LButton { Name = "btnLogin", Text = "登录", Type = LButton.GalvivelButtonType.Primary, Bounds = new Rectangle(60, 210, 300, 44) };
            btnLogin.Click += BtnLogin_Click;
            // 医保设置（区域、机构、接口地址）：区域决定医保接口与主界面的H5包
            lnkSettings = new LinkLabel { Name = "lnkSettings", Text = "医保设置", AutoSize = true, Location = new Point(300, 266) };
            lnkSettings.LinkClicked += (s, e) => new FrmInsuranceSettings().ShowDialog(this);
            Controls.AddRange(new Control[] { txtAccount, txtPassword, btnLogin, lnkSettings });
            // Enter in either box raises btnLogin's Click, so keyboard login passes the same
            // empty-field check.
            AcceptButton = btnLogin;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // 医保设置（app.config 与 UserConfig/insuranceSettings.json）、医保库
            InsuranceConfigSettings.InitConfigSettings(InsuranceArea.Unknow, AppBaseConfig.Instance.Version, AppBaseConfig.Instance.InnerVersion);
            // A failed database init only shows a toast; the form stays open and login remains
            // available.
            if (!InsuranceDbService.Instance.InitializeDatabase())
            {
                _toastDialog.ShowDialog(this, "医保数据库初始化失败！");
            }
        }

        private void BtnLogin_Click(object sender, EventArgs e)
        {
            // IsNullOrEmpty does not trim, so an account or password of only spaces passes this
            // check.
            if (string.IsNullOrEmpty(txtAccount.Text) || string.IsNullOrEmpty(txtPassword.Text))
            {
                _toastDialog.ShowDialog(this, "请输入账号和密码");
                return;
            }

            var result = new InsuranceService().DoLogin(new LoginInputModel { userName = txtAccount.Text, password = txtPassword.Text }, UserLoginType.Password);
            if (!result.Success)
            {
                _toastDialog.ShowDialog(this, result.Message);
                return;
            }
            // LoginInfo is set before DialogResult, because setting DialogResult closes the modal
            // dialog and the caller reads login state once ShowDialog returns OK.
            AppBaseConfig.Instance.LoginInfo = result.InnerData;
            DialogResult = DialogResult.OK;
        }
    }
}
