namespace Galvivel.Windows.CefBrowser.Internals
{
    /// <summary>
    /// 客户端的 CEF 设置
    /// </summary>
    public class CefSettings : CefSharp.WinForms.CefSettings
    {
    }
}
