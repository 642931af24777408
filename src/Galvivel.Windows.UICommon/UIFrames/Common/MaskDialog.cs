/*
 * Shows a caller-supplied form on top of a black mask with 0.3 opacity that matches the owner
 * form's size. ShowDialog blocks in the mask's modal loop. After the mask loads, a posted callback
 * shows the dialog, scales it by the device scaling factor and centres it on the owner. A click on
 * the mask, the dialog's Closed event, or Close() all close the mask. The mask's FormClosing then
 * hides the dialog and destroys its handle, so the same dialog form can be shown again under a new
 * mask.
 */
using System;
using System.Windows.Forms;
using Galvivel.Windows.BaseModel;

namespace Galvivel.Windows.UICommon.UIFrames.Common
{
    public class MaskDialog
    {
        /// <summary>
        /// Holds the mask from the most recent ShowDialog, so Close() can reach it.
        /// </summary>
        private Form maskBox;

        /// <summary>
        /// width and height are unscaled sizes. The next ShowDialog call overwrites the mask field.
        /// </summary>
        public void ShowDialog(Form layOnForm, Form dialogForm, int width, int height)
        {
            dialogForm.ShowInTaskbar = false;
            dialogForm.ControlBox = false;
            dialogForm.FormBorderStyle = FormBorderStyle.None;
            dialogForm.StartPosition = FormStartPosition.CenterParent;
            maskBox = CreateMask(layOnForm);
            maskBox.Click += (sender, e) =>
            {
                try
                {
                    dialogForm.Hide();
                    maskBox.Close();
                }
                catch { }
            };
            //加载完成后再显示内容（投递到消息循环：Mono 在模态框 Load 之后才禁用其它窗体，Load 中显示的会收不到输入）
            maskBox.Load += (sender, e) => maskBox.BeginInvoke(new Action(() =>
            {
                try
                {
                    dialogForm.Show(maskBox);
                    //设置子窗口大小  得适配客户端的 缩放比例的 参数
                    float scrollRatio = AppBaseConfig.Instance.DeviceInfo.ScalingFactor;
                    // The scaling factor is damped: 1.0 stays 1.0, 1.5 becomes 1.5/1.3 ≈ 1.154 and
                    // 2.0 becomes 1.25. A width of 800 at a factor of 1.5 becomes 923.
                    scrollRatio = scrollRatio / (scrollRatio * 0.6f + 0.4f);
                    dialogForm.Width = Convert.ToInt32(width * scrollRatio );
                    dialogForm.Height = Convert.ToInt32(height * scrollRatio);
                    System.Drawing.Point point  = layOnForm.Location;
                    // Offsets centre the dialog inside the owner. For example, an owner 1280 wide
                    // with a dialog 923 wide gives left = 178, which is added to the owner's
                    // screen position below.
                    var left = (layOnForm.Width- dialogForm.Width)/2;
                    var top = (layOnForm.Height - dialogForm.Height)/2;
                    dialogForm.StartPosition = FormStartPosition.CenterScreen;
                    dialogForm.Dock = DockStyle.Fill;
                    dialogForm.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                    dialogForm.Location = new System.Drawing.Point(point.X+ left, point.Y + top);
                }
                catch (Exception ex) { }
            }));
            // The dialog is only hidden and its handle destroyed, not disposed, so the form object
            // stays usable for a later call.
            maskBox.FormClosing += (sender, e) =>
            {
                dialogForm.Hide();
                //同 Windows 销毁所有者时一并销毁其拥有的窗口：Mono 不销毁，下次换遮罩作所有者时把旧窗口挂到隐藏的父窗口下，再显示就看不到
                typeof(Control).GetMethod("DestroyHandle", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(dialogForm, null);
            };
            // Closing the dialog itself also closes the mask, which ends the blocking ShowDialog.
            // The mask's FormClosing handler then runs for this dialog as well.
            dialogForm.Closed += (sender, e) =>
            {
                try
                {
                    dialogForm.Hide();
                    maskBox.Close();
                }
                catch { }
            };

            // Control returns only when the mask closes.
            maskBox.ShowDialog(layOnForm);
        }

        /// <summary>
        /// Closing the mask triggers its FormClosing handler, which hides the dialog. Before any
        /// ShowDialog the field is null and nothing happens.
        /// </summary>
        public void Close()
        {
          try
            {
                maskBox?.Close();

            }
                       catch { }
        }
        private Form CreateMask(Form layOnForm)
        {
            return new Form
            {
                BackColor = System.Drawing.Color.Black,
                Height = layOnForm.Height,
                Width = layOnForm.Width,
                Opacity = 0.3,
                ShowInTaskbar = false,
                ControlBox = false,
                FormBorderStyle = FormBorderStyle.None,
                StartPosition = FormStartPosition.CenterParent
            };
        }
    }
}
