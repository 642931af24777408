namespace Galvivel.Windows.UICommon.UIFrames.Forms
{
    partial class FrmNewPage
    {
        /// <summary>
        /// 必需的设计器变量
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            this.panelBase = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // panelBase
            // 
            this.panelBase.BackColor = System.Drawing.Color.Transparent;
            this.panelBase.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBase.Location = new System.Drawing.Point(0, 38);
            this.panelBase.Name = "panelBase";
            this.panelBase.Padding = new System.Windows.Forms.Padding(1, 0, 2, 2);
            this.panelBase.Size = new System.Drawing.Size(930, 485);
            this.panelBase.TabIndex = 0;
            // 
            // FrmNewPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ButtonColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(930, 523);
            this.Controls.Add(this.panelBase);
            this.Name = "FrmNewPage";
            this.RoundCorners = true;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TitleColor = System.Drawing.Color.DarkBlue;
            this.Load += new System.EventHandler(this.FrmNewPage_Load);
            this.SizeChanged += new System.EventHandler(this.FrmNewPage_SizeChanged);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panelBase;
    }
}
