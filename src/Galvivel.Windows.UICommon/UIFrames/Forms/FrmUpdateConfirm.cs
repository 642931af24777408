/*
 * Shows a borderless dialog with the version and remark passed to the constructor and a single
 * upgrade button. On Load the form's Region becomes a rounded rectangle built from its current
 * size, which clips the corners. Clicking the button sets DialogResult to OK, which a caller
 * showing it modally receives as the answer.
 */
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.UICommon.Resources;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Galvivel.Windows.UICommon.UIFrames.Forms
{
    /// <summary>
    /// 更新确认窗口
    /// </summary>
    public class FrmUpdateConfirm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Label lblVersion;
        private UIControl.LButton btnUpdate;
        private Label lblMessage;
        private Panel panel1;

        public FrmUpdateConfirm(string currentVersion, string remark, AppClientType appType)
        {
            InitializeComponent();
            this.lblVersion.Text = currentVersion;
            this.lblMessage.Text = remark;
            this.Icon = ResourceHelper.GetIcon("logo");
        }

        private void FrmUpdateConfirm_Load(object sender, EventArgs e)
        {
            SetWindowRegion();
        }

        /// <summary>
        /// 设置屏幕裁剪区域
        /// </summary>
        public void SetWindowRegion()
        {
            //创建边框的路径对象
            GraphicsPath FormPath;
            Rectangle rect = new Rectangle(0, 0, this.Width, this.Height);
            // GetRoundedRectPath uses 35 as the arc box size, not a radius, so each corner curves
            // over 35 pixels (radius 17.5).
            FormPath = GetRoundedRectPath(rect, 35);
            this.Region = new Region(FormPath);
        }

        private GraphicsPath GetRoundedRectPath(Rectangle rect, int radius)
        {
            int diameter = radius;
            Rectangle arcRect = new Rectangle(rect.Location, new Size(diameter, diameter));
            GraphicsPath path = new GraphicsPath();

            // top left arc  
            path.AddArc(arcRect, 180, 90);

            // top right arc  
            arcRect.X = rect.Right - diameter;
            // For the 608-pixel-wide form the right arcs start at X = 608 − 35 = 573, and the Y
            // shift below gives 489 − 35 = 454.
            path.AddArc(arcRect, 270, 90);

            // bottom right arc  
            arcRect.Y = rect.Bottom - diameter;
            path.AddArc(arcRect, 0, 90);

            // bottom left arc 
            arcRect.X = rect.Left;
            path.AddArc(arcRect, 90, 90);

            // CloseFigure joins the last arc to the first, so the straight edges between the
            // corners enclose the region.
            path.CloseFigure();
            return path;
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            // On a modal form this closes it and makes ShowDialog return OK.
            this.DialogResult = DialogResult.OK;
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
            this.lblVersion = new Label();
            this.btnUpdate = new UIControl.LButton();
            this.lblMessage = new Label();
            this.panel1 = new Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblVersion
            // 
            this.lblVersion.AutoSize = true;
            this.lblVersion.BackColor = Color.Transparent;
            this.lblVersion.Font = new Font("宋体", 16F);
            this.lblVersion.Location = new Point(308, 115);
            this.lblVersion.Margin = new Padding(2, 0, 2, 0);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new Size(76, 22);
            this.lblVersion.TabIndex = 0;
            this.lblVersion.Text = "V1.1.0";
            // 
            // btnUpdate
            // 
            this.btnUpdate.AutoSize = false;
            this.btnUpdate.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.btnUpdate.BackColorDisabled = Color.Empty;
            this.btnUpdate.BackColorFill = SystemColors.WindowFrame;
            this.btnUpdate.BackColorFocused = SystemColors.WindowText;
            this.btnUpdate.BackColorHover = SystemColors.WindowFrame;
            this.btnUpdate.BorderColor = Color.Empty;
            this.btnUpdate.Cursor = Cursors.Hand;
            this.btnUpdate.Depth = 0;
            this.btnUpdate.Font = new Font("HarmonyOS Sans SC", 14F, FontStyle.Bold, GraphicsUnit.Pixel);
            this.btnUpdate.FontType = UIControl.Common.FontManage.fontType.Caption;
            this.btnUpdate.ForeColor = Color.White;
            this.btnUpdate.ForeColorDisabled = Color.Empty;
            this.btnUpdate.ForeColorHover = Color.White;
            this.btnUpdate.Icon = null;
            this.btnUpdate.Location = new Point(3, 5);
            this.btnUpdate.Margin = new Padding(3, 5, 3, 5);
            this.btnUpdate.MinimumSize = new Size(1, 1);
            this.btnUpdate.MouseState = UIControl.Common.MouseState.HOVER;
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Radius = 22F;
            this.btnUpdate.Size = new Size(200, 44);
            this.btnUpdate.TabIndex = 1;
            this.btnUpdate.Text = "立 即 升 级";
            this.btnUpdate.Type = UIControl.LButton.GalvivelButtonType.Contained;
            this.btnUpdate.Click += new EventHandler(this.btnUpdate_Click);
            // 
            // lblMessage
            // 
            this.lblMessage.BackColor = Color.Transparent;
            this.lblMessage.Font = new Font("宋体", 14F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.lblMessage.Location = new Point(184, 180);
            this.lblMessage.Margin = new Padding(2, 0, 2, 0);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new Size(234, 109);
            this.lblMessage.TabIndex = 2;
            // 
            // panel1
            // 
            this.panel1.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.panel1.BackColor = Color.LightGray;
            this.panel1.Controls.Add(this.btnUpdate);
            this.panel1.Location = new Point(199, 292);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(208, 55);
            this.panel1.TabIndex = 3;
            // 
            // FrmUpdateConfirm
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = SystemColors.ControlLight;
            this.BackgroundImage = Properties.Resources.img_update_background;
            this.BackgroundImageLayout = ImageLayout.Stretch;
            this.ClientSize = new Size(608, 489);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.lblVersion);
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Margin = new Padding(2);
            this.Name = "FrmUpdateConfirm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "FrmUpdateConfirm";
            this.Load += new EventHandler(this.FrmUpdateConfirm_Load);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
