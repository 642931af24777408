using System.Runtime.InteropServices;

namespace Galvivel.Windows.Common
{
    /// <summary>
    /// 窗口矩形
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WindowRect
    {
        /// <summary>
        /// Sequential layout keeps the field order of the Win32 RECT: Left, Top, Right, Bottom.
        /// </summary>
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }

    /// <summary>
    /// WMI 类名
    /// </summary>
    public enum WindowsAPIType
    {
        Win32_ComputerSystemProduct,
        Win32_OperatingSystem
    }

    /// <summary>
    /// WMI 属性名
    /// </summary>
    public enum WindowsAPIKeys
    {
        Version,
        Name
    }
}
