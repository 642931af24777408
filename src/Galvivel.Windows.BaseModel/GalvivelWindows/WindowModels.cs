/*
 * Describes sub-window requests and tracks open WinForms forms. OpenWindowArgs, with its broadcast
 * and inquiry configs, is passed to IWindowApi.OpenSubWindow, the interface AppBaseConfig.MainForm
 * is typed as. WindowsManager is one shared instance whose CurrentWindow setter records each form
 * in WindowList and removes it again when the form closes.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Galvivel.Windows.BaseModel.GalvivelWindows
{
    /// <summary>
    /// 打开子窗口参数
    /// </summary>
    public class OpenWindowArgs
    {
        /// <summary>
        /// 窗口类型：calling、cloudConsultInquiry、lrtcMainWindow、openChatFile、cmdAppOpenUrl...
        /// </summary>
        public string windowKind { get; set; }
        public string appName { get; set; }
        public string title { get; set; }
        public string type { get; set; }
        public string url { get; set; }
        public OpenBroadcastConfig config { get; set; }
        public OpenInquiryConfig inquiryConfig { get; set; }
    }

    /// <summary>
    /// 直播窗口配置
    /// </summary>
    public class OpenBroadcastConfig
    {
        public string id { get; set; }
        public uint roomId { get; set; }
        public string avChatRoomId { get; set; }
        /// <summary>
        /// 主播，多个以逗号分隔
        /// </summary>
        public string roomOwner { get; set; }
        public string type { get; set; }
    }

    /// <summary>
    /// 问诊窗口配置
    /// </summary>
    public class OpenInquiryConfig
    {
        public string inquiryInfo { get; set; }
        public string roomId { get; set; }
        public string roomName { get; set; }
        public string senderCompanyName { get; set; }
        public string senderHumanId { get; set; }
        public string senderHumanName { get; set; }
        public string senderImUserId { get; set; }
    }

    /// <summary>
    /// 可打开子窗口的窗体
    /// </summary>
    public interface IWindowApi
    {
        void OpenSubWindow(OpenWindowArgs args);
    }

    /// <summary>
    /// 使用浏览器的窗体
    /// </summary>
    public interface IWindowUseBrower
    {
        void CloseWindow();
    }

    /// <summary>
    /// 子窗口管理
    /// </summary>
    public class WindowsManager
    {
        public static WindowsManager Instance { get; } = new WindowsManager();

        public List<Form> WindowList { get; } = new List<Form>();

        private Form currentWindow;

        /// <summary>
        /// 最近打开的子窗口：打开时记入 WindowList，关闭后移出（SubWindowManager 按类型在列表中找已打开的窗口）
        /// </summary>
        public Form CurrentWindow
        {
            get => currentWindow;
            set
            {
                currentWindow = value;
                // Each assignment adds the form once and attaches one removal handler, so a form
                // assigned twice is listed twice and its close removes both entries.
                WindowList.Add(value);
                // Removal happens only on FormClosed, and currentWindow keeps returning the closed
                // form until another form is assigned.
                value.FormClosed += (s, e) => WindowList.Remove(value);
            }
        }
    }
}
