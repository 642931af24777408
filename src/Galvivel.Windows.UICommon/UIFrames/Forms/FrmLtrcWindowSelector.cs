using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Galvivel.Windows.UICommon.UIFrames.Forms
{
    /// <summary>
    /// 选择要共享的窗口：列出程序中已打开的窗口，确定后返回所选窗口的句柄
    /// </summary>
    public class FrmLtrcWindowSelector : Form
    {
        private readonly ListBox listWindows;

        public FrmLtrcWindowSelector()
        {
            Text = "选择共享窗口";
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(360, 280);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;

            listWindows = new ListBox { Name = "listWindows", Bounds = new Rectangle(10, 10, 340, 220), DisplayMember = "Text" };
            // The list is built once, at construction; it holds only visible forms other than this
            // dialog, each shown by its Text.
            listWindows.Items.AddRange(Application.OpenForms.Cast<Form>().Where(f => f != this && f.Visible).ToArray());
            var ok = new Button { Name = "btnOk", Text = "共享", DialogResult = DialogResult.OK, Bounds = new Rectangle(190, 240, 75, 28) };
            var cancel = new Button { Name = "btnCancel", Text = "取消", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(275, 240, 75, 28) };
            Controls.AddRange(new Control[] { listWindows, ok, cancel });
            // Enter accepts and Esc cancels; accepting with nothing selected yields IntPtr.Zero.
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// 所选窗口的句柄（未选时为 IntPtr.Zero）
        /// </summary>
        public IntPtr SelectedHandle => (listWindows.SelectedItem as Form)?.Handle ?? IntPtr.Zero;
    }
}
