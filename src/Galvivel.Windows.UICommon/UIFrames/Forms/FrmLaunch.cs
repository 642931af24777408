using Galvivel.Windows.AppBusiness.General;
using System;
using System.Windows.Forms;

namespace Galvivel.Windows.UICommon.UIFrames.Forms
{
    /// <summary>
    /// 启动窗体：浏览器内核初始化前，借一个窗口句柄取当前屏幕的分辨率与缩放比例
    /// </summary>
    public class FrmLaunch : Form
    {
        /// <summary>
        /// Never visible: no border, no taskbar entry and fully transparent; it exists only for its
        /// window handle.
        /// </summary>
        public FrmLaunch()
        {
            ShowInTaskbar = false;
            FormBorderStyle = FormBorderStyle.None;
            Opacity = 0;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The handle exists by OnLoad, so it can be passed here.
            LoginBusiness.InintScreenInfoOnLaunch(Handle);
        }
    }
}
