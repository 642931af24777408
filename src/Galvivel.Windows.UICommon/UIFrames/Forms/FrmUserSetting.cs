/*
 * Lets the user enter a business ID and name and stores them as JSON. The constructor runs after
 * InitializeComponent and applies colours and images from ResourceHelper over the designer values.
 * On confirm, both trimmed fields must be non-empty. The values then replace
 * AppBaseConfig.Instance.UserInfo, and SaveConfig writes them to userInfo.json in the executing
 * assembly's folder. The form closes with DialogResult OK only if the write succeeds; otherwise a
 * toast asks the user to retry.
 */
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.BaseModel.GalvivelWindows;
using Galvivel.Windows.UICommon.Resources;
using Galvivel.Windows.UICommon.UIFrames.Common;
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace Galvivel.Windows.UICommon.UIFrames.Forms
{
    public class FrmUserSetting : UIControl.LForm, IWindowUseBrower
    {
        ToastDialog _toastDialog;
        private System.ComponentModel.IContainer components = null;
        private UIControl.LPanel lPanel1;
        private UIControl.LButton btnChange;
        private Timer timer1;
        private UIControl.LInputBox txtUserName;
        private UIControl.LInputBox txtUserID;

        public FrmUserSetting()
        {
            InitializeComponent();
            // One toast instance is reused for both the validation message and the save-failure
            // message.
            this._toastDialog = new ToastDialog();

            this.Icon = ResourceHelper.GetIcon("logo");
            this.TitleBarBackgroundImage = ResourceHelper.GetImage("img-login-header");

            //对按钮赋值
            var btnForeColor = ResourceHelper.GetColor("color-button-background");
            var btnHoverColor = ResourceHelper.GetColor("color-button-hover");
            var btnDisabledColor = ResourceHelper.GetColor("color-button-disabled");

            var labelColor = ResourceHelper.GetColor("color-label");

            // These assignments come after InitializeComponent, so they replace the button colours
            // set there.
            btnChange.BackColorFill = btnForeColor;
            btnChange.BackColorFocused = btnForeColor;
            btnChange.BackColorHover = btnHoverColor;
            btnChange.BorderColor = btnForeColor;
            // The disabled text colour matches the enabled one, so only the background changes, to
            // btnDisabledColor.
            btnChange.ForeColorDisabled = btnChange.ForeColor;
            btnChange.BackColorDisabled = btnDisabledColor;

            txtUserID.PrefixTextColor = labelColor;
            txtUserName.PrefixTextColor = labelColor;
        }

        /// <summary>
        /// 点击确定按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnChange_Click(object sender, EventArgs e)
        {
            var userID = txtUserID.Text.Trim();
            var userNmae = txtUserName.Text.Trim();
            // The fields are trimmed first, so input made only of spaces, such as "  ", becomes
            // empty and is rejected here.
            if (string.IsNullOrEmpty(userID) || string.IsNullOrEmpty(userNmae))
            {
                this._toastDialog.ShowDialog(this, "商业ID和名称不能为空", "确定", null);
                return;
            }
            // UserInfo is replaced before the file is written, so the in-memory value stays
            // changed even when SaveConfig returns false.
            AppBaseConfig.Instance.UserInfo = new UserInfoModel()
            {
                id = userID,
                name = userNmae
            };

            var success = this.SaveConfig<UserInfoModel>("userInfo.json", AppBaseConfig.Instance.UserInfo);
            if (success)
            {
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
            }
            else
            {
                this._toastDialog.ShowDialog(this, "设置失败，请重试！", "确定", null);
            }
        }

        /// <summary>
        /// 保存配置文件
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="fileName"></param>
        /// <param name="data"></param>
        private bool SaveConfig<T>(string fileName, T data)
        {
            try
            {
                var serializer = new Newtonsoft.Json.JsonSerializer();
                // The path is based on the assembly's own folder, not the working directory.
                // StreamWriter creates the file or overwrites all of its content.
                var jsonFilePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), fileName);
                using (var file = new StreamWriter(jsonFilePath))
                {
                    using (var writter = new Newtonsoft.Json.JsonTextWriter(file))
                    {
                        serializer.Serialize(writter, data);
                    }
                }
            }
            catch (Exception)
            {
                // Any exception is turned into false, and the caller then shows the retry toast.
                return false;
            }
            return true;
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lPanel1 = new UIControl.LPanel();
            this.txtUserName = new UIControl.LInputBox();
            this.txtUserID = new UIControl.LInputBox();
            this.btnChange = new UIControl.LButton();
            this.timer1 = new Timer(this.components);
            this.lPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lPanel1
            // 
            this.lPanel1.BackColor = Color.White;
            this.lPanel1.BorderStyle = BorderStyle.FixedSingle;
            this.lPanel1.Controls.Add(this.txtUserName);
            this.lPanel1.Controls.Add(this.txtUserID);
            this.lPanel1.Controls.Add(this.btnChange);
            this.lPanel1.Depth = 0;
            this.lPanel1.Location = new Point(8, 108);
            this.lPanel1.Margin = new Padding(10);
            this.lPanel1.MouseState = UIControl.Common.MouseState.HOVER;
            this.lPanel1.Name = "lPanel1";
            this.lPanel1.Size = new Size(588, 247);
            this.lPanel1.TabIndex = 21;
            // 
            // txtUserName
            // 
            this.txtUserName.AnimateReadOnly = false;
            this.txtUserName.BackgroundImageLayout = ImageLayout.None;
            this.txtUserName.BorderColor = Color.Gray;
            this.txtUserName.BorderType = UIControl.TextBoxBorderType.Default;
            this.txtUserName.BoxBackColor = Color.White;
            this.txtUserName.BoxBackColorDisabled = Color.Empty;
            this.txtUserName.CharacterCasing = CharacterCasing.Normal;
            this.txtUserName.Depth = 0;
            this.txtUserName.Font = new Font("Microsoft Sans Serif", 16F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.txtUserName.HideSelection = true;
            this.txtUserName.Hint = "请输入商业名称";
            this.txtUserName.HintTextColor = Color.Silver;
            this.txtUserName.Location = new Point(77, 112);
            this.txtUserName.MaxLength = 100;
            this.txtUserName.MouseState = UIControl.Common.MouseState.OUT;
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.PasswordChar = '\0';
            this.txtUserName.PrefixText = "商业名称";
            this.txtUserName.PrefixTextColor = Color.FromArgb(48, 48, 48);
            this.txtUserName.PrefixTextColorDisabled = Color.Silver;
            this.txtUserName.ReadOnly = false;
            this.txtUserName.SelectedText = "";
            this.txtUserName.SelectionLength = 0;
            this.txtUserName.SelectionStart = 0;
            this.txtUserName.ShortcutsEnabled = true;
            this.txtUserName.Size = new Size(445, 48);
            this.txtUserName.TabIndex = 27;
            this.txtUserName.TabStop = false;
            this.txtUserName.TextAlign = HorizontalAlignment.Left;
            this.txtUserName.TextColor = Color.FromArgb(48, 48, 48);
            this.txtUserName.TextColorDisabled = Color.FromArgb(224, 224, 224);
            this.txtUserName.UseSystemPasswordChar = false;
            // 
            // txtUserID
            // 
            this.txtUserID.AnimateReadOnly = false;
            this.txtUserID.BackgroundImageLayout = ImageLayout.None;
            this.txtUserID.BorderColor = Color.Gray;
            this.txtUserID.BorderType = UIControl.TextBoxBorderType.Default;
            this.txtUserID.BoxBackColor = Color.White;
            this.txtUserID.BoxBackColorDisabled = Color.Empty;
            this.txtUserID.CharacterCasing = CharacterCasing.Normal;
            this.txtUserID.Depth = 0;
            this.txtUserID.Font = new Font("Microsoft Sans Serif", 16F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.txtUserID.HideSelection = true;
            this.txtUserID.Hint = "请输入商业ID";
            this.txtUserID.HintTextColor = Color.Silver;
            this.txtUserID.Location = new Point(77, 31);
            this.txtUserID.MaxLength = 40;
            this.txtUserID.MouseState = UIControl.Common.MouseState.OUT;
            this.txtUserID.Name = "txtUserID";
            this.txtUserID.PasswordChar = '\0';
            this.txtUserID.PrefixText = " 商业 ID  ";
            this.txtUserID.PrefixTextColor = Color.FromArgb(48, 48, 48);
            this.txtUserID.PrefixTextColorDisabled = Color.Silver;
            this.txtUserID.ReadOnly = false;
            this.txtUserID.SelectedText = "";
            this.txtUserID.SelectionLength = 0;
            this.txtUserID.SelectionStart = 0;
            this.txtUserID.ShortcutsEnabled = true;
            this.txtUserID.Size = new Size(445, 48);
            this.txtUserID.TabIndex = 26;
            this.txtUserID.TabStop = false;
            this.txtUserID.TextAlign = HorizontalAlignment.Left;
            this.txtUserID.TextColor = Color.FromArgb(48, 48, 48);
            this.txtUserID.TextColorDisabled = Color.FromArgb(224, 224, 224);
            this.txtUserID.UseSystemPasswordChar = false;
            // 
            // btnChange
            // 
            this.btnChange.AutoSize = false;
            this.btnChange.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.btnChange.BackColorDisabled = Color.Empty;
            this.btnChange.BackColorFill = Color.FromArgb(255, 128, 128);
            this.btnChange.BackColorFocused = Color.FromArgb(134, 206, 255);
            this.btnChange.BackColorHover = Color.FromArgb(134, 206, 255);
            this.btnChange.BorderColor = Color.FromArgb(134, 206, 255);
            this.btnChange.Depth = 0;
            this.btnChange.DrawShadows = false;
            this.btnChange.FlatStyle = FlatStyle.Flat;
            this.btnChange.Font = new Font("HarmonyOS Sans SC", 14F, FontStyle.Bold, GraphicsUnit.Pixel);
            this.btnChange.FontType = UIControl.Common.FontManage.fontType.Caption;
            this.btnChange.ForeColor = Color.White;
            this.btnChange.ForeColorDisabled = Color.FromArgb(173, 178, 181);
            this.btnChange.ForeColorHover = Color.White;
            this.btnChange.Icon = null;
            this.btnChange.Location = new Point(124, 186);
            this.btnChange.Margin = new Padding(3, 5, 3, 5);
            this.btnChange.MouseState = UIControl.Common.MouseState.HOVER;
            this.btnChange.Name = "btnChange";
            this.btnChange.Radius = 20F;
            this.btnChange.Size = new Size(360, 40);
            this.btnChange.TabIndex = 25;
            this.btnChange.Text = "确定";
            this.btnChange.Type = UIControl.LButton.GalvivelButtonType.Contained;
            this.btnChange.UseVisualStyleBackColor = true;
            this.btnChange.Click += new EventHandler(this.btnChange_Click);
            // 
            // FrmUserSetting
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(605, 368);
            this.Controls.Add(this.lPanel1);
            this.Margin = new Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmUserSetting";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "示例客户端";
            this.TitleBarBackgroundImage = Properties.Resources.img_login_header;
            this.TitleBarHeight = 100;
            this.lPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
