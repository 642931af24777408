using System.Drawing;

namespace Galvivel.Windows.UICommon.Resources
{
    /// <summary>
    /// 资源提供者（各客户端程序提供自己的图片、颜色、文字）
    /// </summary>
    public interface IResourceProvider
    {
        Image GetImage(string resourceName);

        Icon GetIcon(string resourceName);

        string GetString(string resourceName);

        Color GetColor(string resourceName);

        object GetAudio(string resourceName);
    }

    /// <summary>
    /// 界面取资源：转给程序启动时设置的资源提供者
    /// </summary>
    public static class ResourceHelper
    {
        /// <summary>
        /// Set at startup; until then the reference-type getters return null.
        /// </summary>
        public static IResourceProvider Provider { get; set; }

        public static Image GetImage(string resourceName) => Provider?.GetImage(resourceName);

        public static Icon GetIcon(string resourceName) => Provider?.GetIcon(resourceName);

        public static string GetString(string resourceName) => Provider?.GetString(resourceName);

        /// <summary>
        /// Color is a struct, so the null-conditional gives Color?; without a provider the result
        /// is White.
        /// </summary>
        public static Color GetColor(string resourceName) => Provider?.GetColor(resourceName) ?? Color.White;

        public static object GetAudio(string resourceName) => Provider?.GetAudio(resourceName);
    }
}
