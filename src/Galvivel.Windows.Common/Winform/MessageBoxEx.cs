/*
 * Thin wrappers over MessageBox.Show that default the caption to empty and the buttons to OK. The
 * owner overload parents the box to that window.
 */
using System.Windows.Forms;

namespace Galvivel.Windows.Common.Winform
{
    /// <summary>
    /// 消息框
    /// </summary>
    public static class MessageBoxEx
    {
        public static DialogResult Show(string text, string caption = "", MessageBoxButtons buttons = MessageBoxButtons.OK)
        {
            return MessageBox.Show(text, caption, buttons);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption = "", MessageBoxButtons buttons = MessageBoxButtons.OK)
        {
            return MessageBox.Show(owner, text, caption, buttons);
        }
    }
}
