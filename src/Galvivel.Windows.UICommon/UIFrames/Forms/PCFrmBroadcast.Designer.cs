using Galvivel.Windows.UIControl;

namespace Galvivel.Windows.UICommon.UIFrames.Forms
{
    partial class FrmBroadcast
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
            panelBrowserContainer = new System.Windows.Forms.Panel();
            SubVideoContainer = new System.Windows.Forms.Panel();
            MainVideoContainer = new System.Windows.Forms.Panel();
            SuspendLayout();
            // 
            // panelBrowserContainer
            // 
            panelBrowserContainer.BackColor = System.Drawing.Color.Black;
            panelBrowserContainer.Dock = System.Windows.Forms.DockStyle.Right;
            panelBrowserContainer.Location = new System.Drawing.Point(1235, 0);
            panelBrowserContainer.Margin = new System.Windows.Forms.Padding(2);
            panelBrowserContainer.Name = "panelBrowserContainer";
            panelBrowserContainer.Size = new System.Drawing.Size(300, 1033);
            panelBrowserContainer.TabIndex = 0;
            // 
            // SubVideoContainer
            // 
            SubVideoContainer.BackColor = System.Drawing.Color.Black;
            SubVideoContainer.Dock = System.Windows.Forms.DockStyle.Bottom;
            SubVideoContainer.Location = new System.Drawing.Point(0, 887);
            SubVideoContainer.Margin = new System.Windows.Forms.Padding(2);
            SubVideoContainer.Name = "SubVideoContainer";
            SubVideoContainer.Size = new System.Drawing.Size(1235, 146);
            SubVideoContainer.TabIndex = 1;
            SubVideoContainer.Visible = false;
            // 
            // MainVideoContainer
            // 
            MainVideoContainer.BackColor = System.Drawing.Color.Black;
            MainVideoContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            MainVideoContainer.Location = new System.Drawing.Point(0, 0);
            MainVideoContainer.Margin = new System.Windows.Forms.Padding(2);
            MainVideoContainer.Name = "MainVideoContainer";
            MainVideoContainer.Size = new System.Drawing.Size(1235, 887);
            MainVideoContainer.TabIndex = 2;
            // 
            // FrmBroadcast
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            ClientSize = new System.Drawing.Size(1535, 1033);
            Controls.Add(MainVideoContainer);
            Controls.Add(SubVideoContainer);
            Controls.Add(panelBrowserContainer);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            Margin = new System.Windows.Forms.Padding(2);
            Name = "FrmBroadcast";
            Sizable = false;
            Text = "FrmBroadcast";
            TitleBarBackgroundColor = System.Drawing.Color.Silver;
            TitleColor = System.Drawing.Color.White;
            FormClosing += FrmBroadcast_FormClosing;
            Load += FrmBroadcast_Load;
            ResumeLayout(false);
        }

        #endregion
        private System.Windows.Forms.Panel panelBrowserContainer;
        private System.Windows.Forms.Panel SubVideoContainer;
        private System.Windows.Forms.Panel MainVideoContainer;
    }
}
