/*
 * Runs an action on the thread that owns the given form, going through Control.Invoke when called
 * from another thread and calling it directly otherwise.
 */
using System;
using System.Windows.Forms;

namespace Galvivel.Windows.UICommon.UIFrames.Common
{
    public class Dispatcher
    {
        // 操作的窗体对象
        private Form _form;

        public Dispatcher(Form form)
        {
            _form = form;
        }
        public void Invoke(Action action)
        {
            try
            {
                if (_form.InvokeRequired)
                {
                    // Control.Invoke blocks the caller until the UI thread has run the action.
                    _form.Invoke(action);
                }
                else
                {
                    action.Invoke();
                }
            }
            catch (Exception ex)
            {

            }
        }

    }
}
