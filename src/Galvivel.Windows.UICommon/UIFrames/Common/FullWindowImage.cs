/*
 * Shows a list of images over a dimmed copy of the owner form: http/https URLs, data:image/ base64
 * strings, or local file paths. Show creates a semi-transparent black mask, and from the mask's
 * Load it posts the work of building a borderless viewer with a picture box and previous/next
 * buttons. LoadImage wraps the index, loads the source, copies it to a fresh bitmap and resizes
 * the viewer around it. The mask, picture box, image list and current index are fields shared by
 * these steps. Show blocks in the mask's ShowDialog until a click on the mask or on the picture
 * closes both forms.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.UICommon.UIFrames.Forms;

namespace Galvivel.Windows.UICommon.UIFrames.Common
{
    public class FullWindowImage
    {

        /// <summary>
        /// Dimming form shown modally over the owner. Its size is used to bound the viewer, and it
        /// is set to null once a click closes it.
        /// </summary>
        private Form maskBox;
        private PictureBox pictureBox;
        private Button btnPrev, btnNext;
        /// <summary>
        /// Show appends to this list and never clears it. LoadImage keeps currentIndex within
        /// 0..Count-1 whenever the list is non-empty.
        /// </summary>
        private List<string> imageSources = new List<string>();
        private int currentIndex = 0;

        /// <summary>
        /// opacity is passed to the mask's Opacity (0 is fully transparent, 1 is fully opaque). The
        /// call returns only after the mask closes.
        /// </summary>
        public void Show(Form layOnForm, float opacity, List<string> images)
        {
            Form dialogForm = new Form();
            dialogForm.ShowInTaskbar = false;
            dialogForm.ControlBox = false;
            dialogForm.FormBorderStyle = FormBorderStyle.None;
            dialogForm.StartPosition = FormStartPosition.CenterParent;
            // The mask takes the owner's width and height, so it covers the owner.
            maskBox = CreateMask(layOnForm, opacity);

            // 点击遮罩层关闭
            maskBox.Click += (sender, e) =>
            {
                try
                {
                    // Both forms are closed and the references cleared, so the picture-box click
                    // handler sees null and does nothing afterwards.
                    dialogForm?.Close();
                    maskBox?.Close();
                    dialogForm = null;
                    maskBox = null;
                }
                catch { }
            };

            //加载完成后再显示内容（进入遮罩的模态循环后再显示：Mono 进入循环时禁用此前已显示的窗体，图片与按钮就点不动了）
            maskBox.Load += (sender, e) => maskBox.BeginInvoke((Action)(() =>
            {
                try
                {
                    // Showing the viewer with the mask as owner keeps it above the dimming layer.
                    dialogForm.Show(maskBox);
                    // Start size is 100 px smaller than the mask, e.g. a 1280x800 mask gives
                    // 1180x700. LoadImage replaces this once an image loads.
                    dialogForm.Width = maskBox.Width - 100;
                    dialogForm.Height = maskBox.Height - 100;
                    dialogForm.StartPosition = FormStartPosition.CenterScreen;
                    dialogForm.Dock = DockStyle.Fill;
                    dialogForm.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                    // Initial position is offset from the owner's corner. LoadImage later
                    // recentres the viewer on the mask.
                    dialogForm.Location = new Point(layOnForm.Location.X + 100, layOnForm.Location.Y + 20);

                    // 创建图片显示区域
                    pictureBox = new PictureBox
                    {
                        SizeMode = PictureBoxSizeMode.Zoom,
                        Dock = DockStyle.Fill,
                        BackColor = Color.White
                    };

                    // 创建切换按钮
                    btnPrev = new Button
                    {
                        Text = "上一张",
                        Width = 80,
                        Height = 30,
                        Location = new Point(20, dialogForm.Height - 50),
                        Anchor = AnchorStyles.Bottom | AnchorStyles.Left,
                        BackColor = Color.White
                    };
                    btnPrev.Click += BtnPrev_Click;

                    // Both buttons are placed from the viewer size at creation, e.g. Next at x =
                    // 1180 - 100 = 1080. Their bottom anchors keep them at the same edge offsets
                    // when LoadImage resizes the viewer.
                    btnNext = new Button
                    {
                        Text = "下一张",
                        Width = 80,
                        Height = 30,
                        Location = new Point(dialogForm.Width - 100, dialogForm.Height - 50),
                        Anchor = AnchorStyles.Bottom | AnchorStyles.Right,
                        BackColor = Color.White
                    };
                    btnNext.Click += BtnNext_Click;

                    // 添加控件（后加的在下层：图片最后加，切换按钮在它上面）
                    dialogForm.Controls.Add(btnPrev);
                    dialogForm.Controls.Add(btnNext);
                    // Added last so it sits below the buttons in z-order; with Dock.Fill it covers
                    // the rest of the viewer.
                    dialogForm.Controls.Add(pictureBox);

                    // 点击图片也关闭
                    pictureBox.Click += (s, t) =>
                    {
                        // The null check makes the handler do nothing on clicks after the first
                        // close.
                        if (dialogForm != null)
                        {
                            dialogForm?.Close();
                            maskBox?.Close();
                            dialogForm = null;
                            maskBox = null;
                        }
                    };

                    // 添加图片路径到列表
                    imageSources.AddRange(images);

                    // 显示第一张图片
                    if (imageSources.Count > 0)
                    {
                        // Only the first image is loaded here; the buttons load the others.
                        LoadImage(0);
                    }
                }
                catch (Exception ex) { }
            }));

            maskBox.ShowDialog(layOnForm);
        }

        /// <summary>
        /// 加载图片并确保正确的 Alpha 处理
        /// </summary>
        private void LoadImage(int index)
        {
            // An empty list returns before the modulo, which would otherwise divide by zero. The
            // next line wraps by one step: with 3 images, index -1 becomes (−1+3)%3 = 2 and index
            // 3 becomes 0. This covers the ±1 steps the buttons pass.
            if (imageSources.Count == 0) return;

            //处理索引越界
            currentIndex = (index + imageSources.Count) % imageSources.Count;

            try
            {
                string source = imageSources[currentIndex];
                // Any failure in loading or decoding is caught below and shown in a message box.
                // currentIndex has already moved, so the next button press counts from the failed
                // entry.
                Image originalImage = LoadImageFromSource(source);

                if (originalImage != null)
                {
                    // The result is always a new bitmap separate from originalImage, which is why
                    // originalImage can be disposed further down.
                    Image processedImage = EnsureOpaqueImage(originalImage);

                    // 释放之前显示的图像
                    pictureBox.Image?.Dispose();
                    pictureBox.Image = processedImage;

                    // 动态调整窗体大小以适应图片
                    if (pictureBox.Parent != null)
                    {
                        // The parent is the viewer form. Its size is clamped to the mask minus 100
                        // and then centred on the mask. For example, a 2000x1500 image in a
                        // 1280x800 mask gives 1180x700; a 400x300 image keeps 400x300 at mask.X +
                        // 440, mask.Y + 250.
                        pictureBox.Parent.Width = Math.Min(processedImage.Width, maskBox.Width - 100);
                        pictureBox.Parent.Height = Math.Min(processedImage.Height, maskBox.Height - 100);
                        pictureBox.Parent.Location = new Point(maskBox.Location.X + (maskBox.Width - pictureBox.Parent.Width) / 2, maskBox.Location.Y + (maskBox.Height - pictureBox.Parent.Height) / 2);
                    }

                    // Disposed here because the picture box holds only the processed copy.
                    originalImage.Dispose();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("加载图片失败: " + ex.Message);
            }
        }

        /// <summary>
        /// 从各种来源加载图片
        /// </summary>
        private Image LoadImageFromSource(string source)
        {
            if (source.StartsWith("http://") || source.StartsWith("https://") || source.StartsWith("data:image/"))
            {
                // 网络图片或 Base64
                if (source.StartsWith("http://") || source.StartsWith("https://"))
                {
                    return LoadImageFromUrl(source);
                }
                else
                {
                    return LoadImageFromBase64(source);
                }
            }
            else
            {
                // 本地文件
                try
                {
                    // Any error from opening the file, such as a missing file or unreadable data,
                    // is rethrown with one generic message, so the original exception text is not
                    // shown.
                    return Image.FromFile(source);
                }
                catch
                {
                    throw new Exception("不支持的图片源格式");
                }
            }
        }

        /// <summary>
        /// 确保图像是不透明的（移除透明度）
        /// </summary>
        private Image EnsureOpaqueImage(Image original)
        {
            // 检查图像是否包含透明度
            if (!ImageHasTransparency(original))
            {
                // 复制为默认的 32 位格式：JPEG 等 24 位图像，Mono 的 libgdiplus 画到屏幕上是空白
                return new Bitmap(original);
            }

            // 创建不透明版本（铺白底后绘制，仍不透明；不用 24 位格式：Mono 的 libgdiplus 把它画到屏幕上是空白）
            Bitmap opaque = new Bitmap(original.Width, original.Height);

            // The white fill comes first, so transparent or semi-transparent pixels end up blended
            // onto white.
            using (Graphics g = Graphics.FromImage(opaque))
            {
                // 填充白色背景
                g.Clear(Color.White);

                // 绘制原始图片
                g.DrawImage(original, 0, 0, original.Width, original.Height);
            }

            // The caller owns the returned bitmap and must dispose it.
            return opaque;
        }

        /// <summary>
        /// 检查图像是否包含透明度
        /// </summary>
        private bool ImageHasTransparency(Image image)
        {
            // Only the pixel format is checked. A 32bppArgb bitmap counts even if every pixel is
            // opaque, while indexed formats and non-Bitmap images return false and take the plain
            // copy path.
            if (image is Bitmap bitmap)
            {
                return bitmap.PixelFormat == PixelFormat.Format32bppArgb ||
                       bitmap.PixelFormat == PixelFormat.Format32bppPArgb ||
                       bitmap.PixelFormat == PixelFormat.Format64bppArgb;
            }
            return false;
        }

        /// <summary>
        /// 从 URL 加载图片
        /// </summary>
        private Image LoadImageFromUrl(string url)
        {
            // The download runs synchronously on the calling thread, which here is the UI thread
            // running LoadImage.
            using (WebClient client = new WebClient())
            {
                byte[] imageBytes = client.DownloadData(url);
                using (MemoryStream ms = new MemoryStream(imageBytes))
                using (Image streamImage = Image.FromStream(ms))
                {
                    // Copying into a new Bitmap lets the stream and the decoded image be disposed;
                    // an image from Image.FromStream needs its stream kept open.
                    return new Bitmap(streamImage);
                }
            }
        }

        /// <summary>
        /// 从 Base64 加载图片
        /// </summary>
        private Image LoadImageFromBase64(string base64)
        {
            // 移除可能的前缀 "data:image/png;base64,"
            int commaIndex = base64.IndexOf(',');
            // Everything up to the first comma is dropped, e.g. "data:image/png;base64,AAAA"
            // leaves "AAAA". A string without a comma is decoded whole.
            if (commaIndex != -1)
            {
                base64 = base64.Substring(commaIndex + 1);
            }

            // Invalid base64 throws FormatException, which LoadImage reports in its message box.
            byte[] imageBytes = Convert.FromBase64String(base64);
            using (MemoryStream ms = new MemoryStream(imageBytes))
            using (Image streamImage = Image.FromStream(ms))
            {
                return new Bitmap(streamImage);
            }
        }

        /// <summary>
        /// 上一张按钮点击事件
        /// </summary>
        private void BtnPrev_Click(object sender, EventArgs e)
        {
            // Wrapping from the first image to the last is left to LoadImage.
            LoadImage(currentIndex - 1);
        }

        /// <summary>
        /// 下一张按钮点击事件
        /// </summary>
        private void BtnNext_Click(object sender, EventArgs e)
        {
            // Wrapping from the last image back to the first is left to LoadImage.
            LoadImage(currentIndex + 1);
        }

        /// <summary>
        /// 创建遮罩窗体
        /// </summary>
        private Form CreateMask(Form layOnForm, float opacity)
        {
            // The mask copies only the owner's size, not its position, and uses the opacity the
            // caller supplied.
            return new Form
            {
                BackColor = Color.Black,
                Height = layOnForm.Height,
                Width = layOnForm.Width,
                Opacity = opacity,
                ShowInTaskbar = false,
                ControlBox = false,
                FormBorderStyle = FormBorderStyle.None,
                StartPosition = FormStartPosition.CenterParent
            };
        }
    }
}
