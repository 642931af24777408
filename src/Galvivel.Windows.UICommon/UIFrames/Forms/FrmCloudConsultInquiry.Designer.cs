using System.Drawing;
using System.Windows.Forms;

namespace Galvivel.Windows.UICommon.UIFrames.Forms
{
    partial class FrmCloudConsultInquiry
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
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
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            panelBase = new Panel();
            panelVideo = new Panel();
            panelBase.SuspendLayout();
            SuspendLayout();
            // 
            // panelBase
            // 
            panelBase.BackColor = Color.Transparent;
            panelBase.Controls.Add(panelVideo);
            panelBase.Dock = DockStyle.Bottom;
            panelBase.Location = new Point(0, 38);
            panelBase.Name = "panelBase";
            panelBase.Padding = new Padding(1, 0, 2, 2);
            panelBase.Size = new Size(930, 485);
            panelBase.TabIndex = 0;
            // 
            // panelVideo
            // 
            panelVideo.Location = new Point(4, 3);
            panelVideo.Name = "panelVideo";
            panelVideo.Size = new Size(294, 234);
            panelVideo.TabIndex = 0;
            // 
            // FrmCloudConsultInquiry
            // 
            AutoScaleMode = AutoScaleMode.None;
            ButtonColor = Color.White;
            ClientSize = new Size(930, 523);
            Controls.Add(panelBase);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmCloudConsultInquiry";
            RoundCorners = true;
            StartPosition = FormStartPosition.CenterScreen;
            TitleColor = Color.DarkBlue;
            FormClosing += FrmCloudConsultInquiry_FormClosing;
            Load += FrmCloudConsultInquiry_Load;
            SizeChanged += FrmCloudConsultInquiry_SizeChanged;
            panelBase.ResumeLayout(false);
            ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panelBase;
        private System.Windows.Forms.Panel panelVideo;

        #endregion
    }
}
