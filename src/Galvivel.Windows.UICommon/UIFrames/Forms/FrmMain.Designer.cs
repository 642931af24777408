using Galvivel.Windows.UIControl.Common;

namespace Galvivel.Windows.UICommon.UIFrames.Forms
{
    partial class FrmMain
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

        private void InitializeComponent()
        {
            this.panelBase = new Galvivel.Windows.UIControl.LPanel();
            this.panelRight = new Galvivel.Windows.UIControl.LPanel();
            this.pageList = new Galvivel.Windows.UIControl.LTabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.panelLeft = new Galvivel.Windows.UIControl.LPanel();
            this.panel2 = new Galvivel.Windows.UIControl.LPanel();
            this.menuList = new Galvivel.Windows.UIControl.Controls.LMenu();
            this.panel1 = new Galvivel.Windows.UIControl.LPanel();
            this.lAvatar1 = new Galvivel.Windows.UIControl.Controls.LAvatar();
            this.panel3 = new Galvivel.Windows.UIControl.LPanel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panelAddress = new System.Windows.Forms.Panel();
            this.textUrl = new System.Windows.Forms.TextBox();
            this.panelBase.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.pageList.SuspendLayout();
            this.panelLeft.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panelAddress.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelBase
            // 
            this.panelBase.BackColor = System.Drawing.Color.Transparent;
            this.panelBase.Controls.Add(this.panelRight);
            this.panelBase.Controls.Add(this.panelLeft);
            this.panelBase.Depth = 0;
            this.panelBase.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBase.Location = new System.Drawing.Point(0, 390);
            this.panelBase.MouseState = MouseState.HOVER;
            this.panelBase.Name = "panelBase";
            this.panelBase.Padding = new System.Windows.Forms.Padding(1, 0, 2, 2);
            this.panelBase.Size = new System.Drawing.Size(1280, 410);
            this.panelBase.TabIndex = 1;
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add(this.pageList);
            this.panelRight.Depth = 0;
            this.panelRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelRight.Location = new System.Drawing.Point(131, 0);
            this.panelRight.MouseState = MouseState.HOVER;
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(1147, 408);
            this.panelRight.TabIndex = 1;
            // 
            // pageList
            // 
            this.pageList.Controls.Add(this.tabPage1);
            this.pageList.Controls.Add(this.tabPage2);
            this.pageList.Depth = 0;
            this.pageList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pageList.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.pageList.HideTabs = true;
            this.pageList.ItemSize = new System.Drawing.Size(570, 22);
            this.pageList.Location = new System.Drawing.Point(0, 0);
            this.pageList.MouseState = MouseState.HOVER;
            this.pageList.Name = "pageList";
            this.pageList.Padding = new System.Drawing.Point(0, 0);
            this.pageList.SelectedIndex = 0;
            this.pageList.Size = new System.Drawing.Size(1147, 408);
            this.pageList.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.pageList.TabHeight = 22;
            this.pageList.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Location = new System.Drawing.Point(0, 0);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(1147, 408);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Location = new System.Drawing.Point(0, 0);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(1147, 408);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // panelLeft
            // 
            this.panelLeft.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(228)))), ((int)(((byte)(228)))));
            this.panelLeft.Controls.Add(this.panel2);
            this.panelLeft.Controls.Add(this.panel1);
            this.panelLeft.Controls.Add(this.panel3);
            this.panelLeft.Depth = 0;
            this.panelLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelLeft.Location = new System.Drawing.Point(1, 0);
            this.panelLeft.MouseState = MouseState.HOVER;
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(130, 408);
            this.panelLeft.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.menuList);
            this.panel2.Depth = 0;
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 115);
            this.panel2.MouseState = MouseState.HOVER;
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(130, 243);
            this.panel2.TabIndex = 1;
            // 
            // menuList
            // 
            this.menuList.Depth = 0;
            this.menuList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.menuList.HoverColor = System.Drawing.SystemColors.ActiveCaption;
            this.menuList.ItemColor = System.Drawing.Color.White;
            this.menuList.ItemHeight = 50;
            this.menuList.Location = new System.Drawing.Point(0, 0);
            this.menuList.MouseState = MouseState.HOVER;
            this.menuList.Name = "menuList";
            this.menuList.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(120)))), ((int)(((byte)(215)))));
            this.menuList.SelectedIndex = -1;
            this.menuList.SelectedTextColor = System.Drawing.Color.White;
            this.menuList.ShowIcon = false;
            this.menuList.Size = new System.Drawing.Size(130, 243);
            this.menuList.TabIndex = 0;
            this.menuList.Text = "lMenu1";
            this.menuList.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.menuList.TextColor = System.Drawing.Color.Black;
            this.menuList.SelectedIndexChanged += new System.EventHandler(this.menuList_SelectedIndexChanged);
            this.menuList.Click += new System.EventHandler(this.Behavior_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.lAvatar1);
            this.panel1.Depth = 0;
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.MouseState = MouseState.HOVER;
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(130, 115);
            this.panel1.TabIndex = 0;
            this.panel1.Click += new System.EventHandler(this.Behavior_Click);
            // 
            // lAvatar1
            // 
            this.lAvatar1.AvatarSize = 76;
            this.lAvatar1.BackgroundColor = System.Drawing.Color.Silver;
            this.lAvatar1.BorderColor = System.Drawing.Color.Silver;
            this.lAvatar1.Depth = 0;
            this.lAvatar1.DisplayText = "王";
            this.lAvatar1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lAvatar1.ForeColor = System.Drawing.SystemColors.Highlight;
            this.lAvatar1.Location = new System.Drawing.Point(29, 17);
            this.lAvatar1.MouseState = MouseState.HOVER;
            this.lAvatar1.Name = "lAvatar1";
            this.lAvatar1.Size = new System.Drawing.Size(76, 76);
            this.lAvatar1.TabIndex = 0;
            this.lAvatar1.Text = "S";
            this.lAvatar1.Type = Galvivel.Windows.UIControl.Controls.LAvatar.AvatarType.Text;
            this.lAvatar1.Click += new System.EventHandler(this.lAvatar1_Click);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.pictureBox1);
            this.panel3.Depth = 0;
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(0, 358);
            this.panel3.MouseState = MouseState.HOVER;
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(130, 50);
            this.panel3.TabIndex = 2;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox1.Image = global::Galvivel.Windows.UICommon.Properties.Resources.img_main_more;
            this.pictureBox1.Location = new System.Drawing.Point(46, 7);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(36, 36);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.picMore_Click);
            // 
            // panelAddress
            // 
            this.panelAddress.Controls.Add(this.textUrl);
            this.panelAddress.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelAddress.Location = new System.Drawing.Point(0, 368);
            this.panelAddress.Name = "panelAddress";
            this.panelAddress.Size = new System.Drawing.Size(1280, 22);
            this.panelAddress.TabIndex = 2;
            // 
            // textUrl
            // 
            this.textUrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textUrl.Location = new System.Drawing.Point(0, 0);
            this.textUrl.Name = "textUrl";
            this.textUrl.Size = new System.Drawing.Size(1280, 21);
            this.textUrl.TabIndex = 0;
            this.textUrl.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textUrl_KeyPress);
            // 
            // FrmMain
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ButtonColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1280, 800);
            this.Controls.Add(this.panelAddress);
            this.Controls.Add(this.panelBase);
            this.Name = "FrmMain";
            this.RoundCorners = true;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Window";
            this.TitleColor = System.Drawing.Color.White;
            this.Activated += new System.EventHandler(this.FrmMain_Activated);
            this.Deactivate += new System.EventHandler(this.FrmMain_Deactivate);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmMain_FormClosing);
            this.Load += new System.EventHandler(this.FrmMain_Load);
            this.SizeChanged += new System.EventHandler(this.FrmMain_SizeChanged);
            this.panelBase.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
            this.pageList.ResumeLayout(false);
            this.panelLeft.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panelAddress.ResumeLayout(false);
            this.panelAddress.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private Galvivel.Windows.UIControl.LPanel panelBase;
        private Galvivel.Windows.UIControl.LPanel panelLeft;
        private Galvivel.Windows.UIControl.LPanel panelRight;
        private Galvivel.Windows.UIControl.LPanel panel1;
        private Galvivel.Windows.UIControl.Controls.LAvatar lAvatar1;
        private Galvivel.Windows.UIControl.LPanel panel2;
        private Galvivel.Windows.UIControl.LPanel panel3;
        private Galvivel.Windows.UIControl.Controls.LMenu menuList;
        private Galvivel.Windows.UIControl.LTabControl pageList;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel panelAddress;
        private System.Windows.Forms.TextBox textUrl;
    }
}
