/*
 * Helpers for form tests that run on the test's own thread. Reflection reads private fields and
 * calls private handlers. A WinForms timer finds modal message boxes opened during an action,
 * records their text and closes them with a chosen result. Until pumps messages on the calling
 * thread while it waits. These timers tick only while something pumps messages on this thread,
 * such as the modal loop of the dialog being waited for, DoEvents in Until, or a message loop
 * already running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Galvivel.Windows.Tests
{
    /// <summary>
    /// 窗体测试：读私有字段、调私有处理函数，读出并关闭动作中弹出的模态提示框（ToastDialog、MessageBox）
    /// </summary>
    public static class FormHelper
    {
        /// <summary>
        /// Both public and non-public instance members are found, so private fields and handlers
        /// are reachable.
        /// </summary>
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        /// <summary>
        /// An unknown field name makes GetField return null, and the call then fails with a
        /// NullReferenceException rather than a clear message.
        /// </summary>
        public static T Get<T>(object target, string field) => (T)target.GetType().GetField(field, Members).GetValue(target);

        /// <summary>
        /// Methods are looked up by name only, so an overloaded name makes GetMethod throw an
        /// ambiguous-match exception.
        /// </summary>
        public static object Call(object target, string method, params object[] args) => target.GetType().GetMethod(method, Members).Invoke(target, args);

        /// <summary>
        /// 执行动作；期间每个弹出的模态框交给 answer（读其消息，返回关闭它的结果），返回各框的消息
        /// </summary>
        public static List<string> Dialogs(Action action, Func<Form, string, DialogResult> answer = null)
        {
            var messages = new List<string>();
            // A WinForms timer ticks on this thread, so the dialogs it finds are handled on the
            // thread that opened them.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // ToList takes a copy first, because closing a dialog changes
                // Application.OpenForms during the loop. The Message filter keeps only forms
                // recognized as message boxes.
                foreach (var dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && !f.IsDisposed && Message(f) != null).ToList())
                {
                    var message = Message(dialog);
                    // 记下本线程弹出的框；别的线程上的（如前一个测试留下的后台请求提示 token 过期）只关闭
                    if (!dialog.InvokeRequired) messages.Add(message);
                    // Setting DialogResult on a modal form closes it. Without an answer function
                    // every box is closed with OK.
                    dialog.DialogResult = answer?.Invoke(dialog, message) ?? DialogResult.OK;
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                // The timer is disposed even when the action throws, so no handler is left closing
                // dialogs in later tests.
                timer.Dispose();
            }
            return messages;
        }

        /// <summary>
        /// 某类窗体显示且 ready 成立后执行一次 act（在消息循环中，act 可再打开模态框）
        /// </summary>
        public static void WhenShown<T>(Func<T, bool> ready, Action<T> act) where T : Form
        {
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // The ready check runs on every tick until some visible form of type T passes it.
                var form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && ready(f));
                if (form == null) return;
                // The timer is disposed before act runs, so act runs once even if it opens a modal
                // dialog whose loop keeps pumping ticks.
                timer.Dispose();
                act(form);
            };
            timer.Start();
        }

        /// <summary>提示框的消息：ToastDialog 的 lblMessage，Mono 的 MessageBox 窗体的 msgbox_text</summary>
        private static string Message(Form form)
        {
            var label = form.Controls.Find("lblMessage", false).FirstOrDefault() as Label;
            // The exact type check skips controls that derive from Label but share the name.
            if (label != null && label.GetType() == typeof(Label)) return label.Text;
            // This returns null for forms that are neither kind, which is how Dialogs tells
            // message boxes from other forms.
            return form.GetType().GetField("msgbox_text", Members)?.GetValue(form) as string;
        }

        /// <summary>处理消息直到条件成立</summary>
        public static bool Until(Func<bool> condition, int timeoutMs = 10000)
        {
            var end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (!condition())
            {
                if (DateTime.Now > end) return false;
                // DoEvents lets this thread's timers and posted work run while waiting; on timeout
                // the method returns false instead of throwing.
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            return true;
        }
    }
}
