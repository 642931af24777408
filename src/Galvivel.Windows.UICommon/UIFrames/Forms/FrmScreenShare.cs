/*
 * Lets the user pick a capture source for TRTC screen sharing and passes the choice to the engine.
 * On Load the form asks the engine for capture sources and turns each thumbnail into a 120×70
 * bitmap in an image list. It then shows one list item per source, in source order. On OK the
 * selected item's index picks the matching source from the same native list, which goes to
 * selectScreenCaptureTarget before the form returns DialogResult.OK.
 */
using Galvivel.Windows.Common.Winform;
using ManageLiteAV;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Galvivel.Windows.UICommon.UIFrames.Forms
{
    /// <summary>
    /// 功能：共享屏幕选择
    /// 创建日期：2023-12-28
    /// </summary>
    public class FrmScreenShare : Form
    {
        private ITRTCCloud mTRTCCloud;//TRTC引擎

        /// <summary>
        /// Native list returned by getScreenCaptureSources; it stays open after Load because
        /// btnOK_Click reads source info from it, and OnDisposed releases it.
        /// </summary>
        private ITRTCScreenCaptureSourceList mScreenList;//共享屏幕列表

        /// <summary>
        /// Image i always belongs to source i, and each image key becomes the list item text.
        /// </summary>
        private ImageList mImageList;//共享屏幕缩略图

        private System.ComponentModel.IContainer components = null;
        private Panel panel1;
        private ListView screenListView;
        private Button btnOK;
        private Button btnCancel;

        public FrmScreenShare()
        {
            InitializeComponent();
            this.Disposed += OnDisposed;
            mTRTCCloud = Common.Trtc.DataManager.GetInstance().trtcCloud;
            mImageList = new ImageList();
            // Same size as THUMB_SIZE requested in Load, so the thumbnails are not rescaled.
            mImageList.ImageSize = new Size(120, 70);
        }

        private void OnDisposed(object sender, EventArgs e)
        {
            // The native list is freed here rather than in Dispose, which only handles designer
            // components; the null check covers a form disposed before Load ran.
            this.mScreenList?.release();
            this.mScreenList = null;
        }

        private void FrmScreenShare_Load(object sender, EventArgs e)
        {
            SIZE THUMB_SIZE = new SIZE { cx = 120, cy = 70 };
            SIZE ICON_SIZE = new SIZE { cx = 20, cy = 20 };

            mScreenList = mTRTCCloud.getScreenCaptureSources(ref THUMB_SIZE, ref ICON_SIZE);

            for (uint i = 0; i < mScreenList.getCount(); i++)
            {
                TRTCScreenCaptureSourceInfo info = mScreenList.getSourceInfo(i);
                Common.Trtc.Log.I(string.Format("ScreenCaoture{0} : type = {1}, sourseId = {2}, sourseName = {3}, thumbBuffer = {4}, iconBuffer = {5}",
               i + 1, info.type, info.sourceId, info.sourceName, info.thumbBGRA.buffer + " {" + info.thumbBGRA.width + ", " + info.thumbBGRA.height + "}, length = " + info.thumbBGRA.length, info.iconBGRA.buffer + " {" + info.iconBGRA.width + ", " + info.iconBGRA.height + "}, length = " + info.iconBGRA.length));
                string showLableName;
                // The names Screen1 to Screen5 get a localized monitor label; any other source
                // keeps its own name.
                if (info.sourceName.Equals("Screen1"))
                {
                    showLableName = "显示器-1";
                }
                else if (info.sourceName.Equals("Screen2"))
                {
                    showLableName = "显示器-2";
                }
                else if (info.sourceName.Equals("Screen3"))
                {
                    showLableName = "显示器-3";
                }
                else if (info.sourceName.Equals("Screen4"))
                {
                    showLableName = "显示器-4";
                }
                else if (info.sourceName.Equals("Screen5"))
                {
                    showLableName = "显示器-5";
                }
                else
                {
                    showLableName = info.sourceName;
                }
                int width = 120;
                int height = 70;


                Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppRgb);

                // A source without thumbnail bytes still gets a white placeholder, so both
                // branches add exactly one image and indexes stay aligned with sources.
                if (info.thumbBGRA.length <= 0)
                {

                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        g.Clear(Color.White);
                    }
                    mImageList.Images.Add(showLableName, bitmap);
                }
                else
                {

                    // The BGRA bytes are copied in order into an array of stride × height bytes,
                    // then into the locked bitmap; at 120 px and 4 bytes per pixel the stride is
                    // 480, so 480 × 70 = 33,600 bytes are written.
                    BitmapData bitmapData = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppRgb);
                    int stride = bitmapData.Stride;
                    IntPtr ptr = bitmapData.Scan0;
                    int totalBytes = stride * height;
                    int index1 = 0;
                    int index2 = 0;
                    byte[] rgbValues = new byte[totalBytes];
                    for (int j = 0; j < info.thumbBGRA.buffer.Length; j++)
                    {
                        rgbValues[index1++] = info.thumbBGRA.buffer[index2++];
                    }
                    Marshal.Copy(rgbValues, 0, ptr, totalBytes);
                    bitmap.UnlockBits(bitmapData);
                    mImageList.Images.Add(showLableName, bitmap);
                }

            }

            // One item per image, with ImageIndex and text taken from the image list, so an item's
            // index equals its source's index.
            this.screenListView.LargeImageList = this.mImageList;
            this.screenListView.BeginUpdate();
            for (int i = 0; i < this.mImageList.Images.Count; i++)
            {
                ListViewItem lvi = new ListViewItem();
                lvi.ImageIndex = i;
                lvi.Text = this.mImageList.Images.Keys[i];
                this.screenListView.Items.Add(lvi);
            }

            this.screenListView.EndUpdate();
            this.screenListView.HideSelection = true;
            // The first source is preselected and the list focused, so OK works without a click.
            if (this.screenListView.Items.Count > 0)
            {
                this.screenListView.Items[0].Selected = true;
                this.screenListView.Select();
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (this.screenListView.SelectedItems.Count == 0)
            {
                MessageBoxEx.Show("请选择一个需要共享的屏幕！");

                return;
            }
            // Source 0 is only a fallback; the loop replaces it with the source whose index
            // matches the selected item.
            TRTCScreenCaptureSourceInfo info = mScreenList.getSourceInfo(0);


            for (uint i = 0; i < this.mScreenList.getCount(); i++)
            {
                TRTCScreenCaptureSourceInfo item = this.mScreenList.getSourceInfo(i);
                if (i == this.screenListView.SelectedItems[0].Index)
                {
                    info = item;

                    break;
                }
            }

            RECT captureRect = new RECT { top = 0, left = 0, right = 0, bottom = 0 };
            TRTCScreenCaptureProperty scp = new TRTCScreenCaptureProperty();
            // The engine gets the target before DialogResult is set, so a caller seeing OK knows
            // the selection was already handed over.
            mTRTCCloud.selectScreenCaptureTarget(ref info, ref captureRect, ref scp);

            this.DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the list view fills the form above a bottom panel holding the cancel
        /// and start buttons, and the Load and click handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new Panel();
            this.screenListView = new ListView();
            this.btnCancel = new Button();
            this.btnOK = new Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.Location = new Point(0, 1305);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(2162, 124);
            this.panel1.TabIndex = 0;
            // 
            // screenListView
            // 
            this.screenListView.Activation = ItemActivation.OneClick;
            this.screenListView.BackColor = Color.Gainsboro;
            this.screenListView.BorderStyle = BorderStyle.None;
            this.screenListView.Dock = DockStyle.Fill;
            this.screenListView.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.screenListView.HideSelection = false;
            this.screenListView.Location = new Point(0, 0);
            this.screenListView.Margin = new Padding(6);
            this.screenListView.Name = "screenListView";
            this.screenListView.Size = new Size(2162, 1305);
            this.screenListView.TabIndex = 34;
            this.screenListView.UseCompatibleStateImageBehavior = false;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new Point(860, 30);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(190, 70);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new Point(1079, 33);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(190, 70);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "开始分享";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // FrmScreenShare
            // 
            this.AutoScaleDimensions = new SizeF(12F, 24F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(2162, 1429);
            this.Controls.Add(this.screenListView);
            this.Controls.Add(this.panel1);
            this.Name = "FrmScreenShare";
            this.Text = "FrmScreenShare";
            this.Load += new EventHandler(this.FrmScreenShare_Load);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
