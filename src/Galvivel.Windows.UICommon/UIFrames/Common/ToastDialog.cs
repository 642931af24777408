using System;
using System.Drawing;
using System.Windows.Forms;

namespace Galvivel.Windows.UICommon.UIFrames.Common
{
    /// <summary>
    /// 提示对话框：模态显示消息，确定/取消按钮各自执行回调（取消文字为空时不显示取消按钮）
    /// </summary>
    public class ToastDialog
    {
        public DialogResult ShowDialog(Form owner, string message, string okText = "确定", Action okAction = null, string cancelText = "", Action cancelAction = null)
        {
            // On a worker thread the call is re-run on the owner's UI thread and its result is
            // passed back. With a null owner there is no thread check.
            if (owner != null && owner.InvokeRequired)
            {
                return (DialogResult)owner.Invoke(new Func<DialogResult>(() => ShowDialog(owner, message, okText, okAction, cancelText, cancelAction)));
            }

            using (var dialog = new Form
            {
                Text = "提示",
                FormBorderStyle = FormBorderStyle.FixedDialog,
                StartPosition = owner != null ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen,
                MinimizeBox = false,
                MaximizeBox = false,
                ShowInTaskbar = false,
                ClientSize = new Size(320, 140),
                BackColor = Color.White
            })
            {
                dialog.Controls.Add(new Label
                {
                    Name = "lblMessage",
                    Text = message,
                    Font = new Font("Microsoft YaHei", 10F),
                    TextAlign = ContentAlignment.MiddleCenter,
                    Bounds = new Rectangle(10, 10, 300, 80)
                });
                // Without a cancel button, OK sits at x=120, which centres it (120 + 80/2 = 160,
                // half of 320). With one, OK at 60 and Cancel at 180 sit side by side.
                var ok = new Button { Name = "btnOk", Text = okText, DialogResult = DialogResult.OK, Bounds = new Rectangle(string.IsNullOrEmpty(cancelText) ? 120 : 60, 100, 80, 28) };
                dialog.Controls.Add(ok);
                dialog.AcceptButton = ok;
                if (!string.IsNullOrEmpty(cancelText))
                {
                    var cancel = new Button { Name = "btnCancel", Text = cancelText, DialogResult = DialogResult.Cancel, Bounds = new Rectangle(180, 100, 80, 28) };
                    dialog.Controls.Add(cancel);
                    dialog.CancelButton = cancel;
                }

                var result = owner != null ? dialog.ShowDialog(owner) : dialog.ShowDialog();
                // Any result other than OK runs cancelAction, including closing with the title-bar
                // button, so it can run even when no cancel button is shown.
                if (result == DialogResult.OK)
                {
                    okAction?.Invoke();
                }
                else
                {
                    cancelAction?.Invoke();
                }
                return result;
            }
        }
    }
}
