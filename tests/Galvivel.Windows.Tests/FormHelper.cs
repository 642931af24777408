/*
 * Runs a dedicated STA thread with its own WinForms message loop, and the test thread sends calls
 * to it through Invoke on a hidden control. A timer on that thread answers message boxes: for
 * boxes from the UI thread it records the text in Dialogs and clicks the button named by Answer,
 * and boxes from other threads are only clicked. The constructor blocks until the control and
 * timer exist, and Dispose ends the loop by posting a quit message to the control's handle.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Galvivel.Windows.Tests
{
    /// <summary>
    /// 窗体测试的界面线程：窗体在这条线程上创建并跑消息循环（如同程序的 Application.Run），
    /// 测试线程如同浏览器线程调用页面命令；弹出的消息框（MessageBox/MessageBoxEx）记下文字并按下 Answer 指定的按钮
    /// </summary>
    public sealed class UiThread : IDisposable
    {
        /// <summary>
        /// A bare control whose handle lives on the UI thread; Invoke on it runs work on that
        /// thread.
        /// </summary>
        private readonly Control host;
        private System.Windows.Forms.Timer timer;
        /// <summary>
        /// A BlockingCollection, so the test thread can wait with Take or TryTake for text that the
        /// timer adds on the UI thread.
        /// </summary>
        public readonly BlockingCollection<string> Dialogs = new BlockingCollection<string>();
        /// <summary>
        /// The button text must match exactly; if no button has this text, First throws inside the
        /// timer handler.
        /// </summary>
        public string Answer { get; set; } = "OK";
        /// <summary>
        /// The timer ticks every 100 ms until a box closes, so this set makes each box from another
        /// thread get only one posted click.
        /// </summary>
        private readonly HashSet<Form> foreign = new HashSet<Form>();

        public UiThread()
        {
            Control created = null;
            var ready = new ManualResetEventSlim();
            var thread = new Thread(() =>
            {
                created = new Control();
                // CreateControl forces the handle to be created on this thread, so that Invoke
                // from the test thread is routed here.
                created.CreateControl();
                timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm" && f.Visible).ToList())
                    {
                        // 记下本界面线程弹出的框；别的线程上的（如未登录启动时登录后线程提示 token 过期）只关闭，在它自己的线程上点按钮
                        var button = box.Controls.OfType<Button>().First(b => b.Text == Answer);
                        if (box.InvokeRequired)
                        {
                            // BeginInvoke posts the click to the box's own thread without blocking
                            // this UI thread.
                            if (foreign.Add(box)) box.BeginInvoke((Action)button.PerformClick);
                            continue;
                        }
                        // The text comes from the private field msgbox_text of the message box
                        // form.
                        Dialogs.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                        button.PerformClick();
                    }
                };
                timer.Start();
                // Signalling before Application.Run is fine, because Invoke calls made now wait in
                // the queue until the loop starts pumping.
                ready.Set();
                // Mono 的 WinForms 不是线程安全的：被测窗体在其它线程（计时器、回调）上改控件时，消息循环可能抛出
                // “集合已修改”，或在别的线程刚销毁的窗口上处理重绘时空引用。记下并继续消息循环，不让测试进程因此中止
                while (true)
                {
                    try
                    {
                        // Run returns when the quit message from Dispose arrives, and then the
                        // thread ends. Exceptions other than the two filtered types also end the
                        // thread.
                        Application.Run();
                        return;
                    }
                    catch (Exception ex) when (ex is InvalidOperationException || ex is NullReferenceException)
                    {
                        Console.WriteLine("UI thread: " + ex.Message);
                    }
                }
            }) { IsBackground = true };
            // The apartment state has to be set before Start, and WinForms needs STA.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // Waiting here guarantees that host and timer are assigned before any Run call.
            ready.Wait();
            host = created;
        }

        /// <summary>
        /// Invoke blocks until the delegate finishes on the UI thread, and its exceptions reach the
        /// caller.
        /// </summary>
        public T Run<T>(Func<T> func) => (T)host.Invoke(func);

        public void Run(Action action) => host.Invoke(action);

        /// <summary>等到界面线程上的条件成立</summary>
        public void WaitUntil(Func<bool> condition, int timeoutMs = 10000)
        {
            var end = DateTime.Now.AddMilliseconds(timeoutMs);
            // The condition is evaluated on the UI thread every 50 ms; unlike FormHelper.Until
            // this throws on timeout.
            while (!Run(condition))
            {
                if (DateTime.Now > end) throw new TimeoutException("condition not met on the UI thread");
                Thread.Sleep(50);
            }
        }

        public void Dispose()
        {
            // 停下应答消息框的定时器，给本线程投 WM_QUIT 结束消息循环。不用 Application.ExitThread：Mono 下没有主窗体的线程调用它，
            // WM_QUIT 投到最先用 WinForms 的线程，本循环不结束，那个线程之后的模态框（ShowDialog）一打开就返回 Cancel
            Run(() =>
            {
                timer.Dispose();
                // XplatUI and Msg are internal types, so the private static PostMessage overload
                // is found by reflection with its exact parameter types. It posts to host's handle
                // so that the loop on this thread is the one that ends.
                var xplat = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI");
                var msg = typeof(Control).Assembly.GetType("System.Windows.Forms.Msg");
                xplat.GetMethod("PostMessage", BindingFlags.NonPublic | BindingFlags.Static, null, new[] { typeof(IntPtr), msg, typeof(IntPtr), typeof(IntPtr) }, null)
                    .Invoke(null, new object[] { host.Handle, Enum.ToObject(msg, 0x0012), IntPtr.Zero, IntPtr.Zero });
            });
        }
    }
}
