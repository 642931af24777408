/*
 * Loads images, icons, strings, colours and audio objects from the entry assembly's compiled
 * resources through one ResourceManager created in the constructor and shared by every getter. The
 * resource base name comes from the configured namespace, so that value must match the entry
 * assembly's resource root for lookups to succeed. Colours are stored as hex text and turned into
 * opaque colours.
 */
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.UICommon.Resources;
using System;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace Galvivel.Windows.AppCommon
{
    /// <summary>
    /// Application资源提供者.
    /// </summary>
    public class AppResourceProvider : IResourceProvider
    {
        /// <summary>
        /// _resourceManager.
        /// </summary>
        private readonly ResourceManager _resourceManager;
        public AppResourceProvider()
        {
            // For example, a namespace of "Demo.App" gives the base name
            // "Demo.App.Properties.Resources".
            string resourceName = AppBaseConfig.Instance.Namespace + ".Properties.Resources";

            _resourceManager = new ResourceManager(resourceName, Assembly.GetEntryAssembly());
        }

        /// <summary>
        /// 获取图片资源.
        /// </summary>
        /// <param name="resourceName">资源名称.</param>
        /// <returns>img.</returns>
        public Image GetImage(string resourceName)
        {
            // The "as" cast yields null, rather than throwing, when the object is missing or is
            // not an Image.
            return _resourceManager.GetObject(resourceName) as Image;
        }

        /// <summary>
        /// 获取图标资源.
        /// </summary>
        /// <param name="resourceName">资源名称.</param>
        /// <returns>icon.</returns>
        public Icon GetIcon(string resourceName)
        {
            // As with images, this returns null when the object is missing or is not an Icon.
            return _resourceManager.GetObject(resourceName) as Icon;
        }

        /// <summary>
        /// 获取String资源.
        /// </summary>
        /// <param name="resourceName">资源名称.</param>
        /// <returns>string.</returns>
        public string GetString(string resourceName)
        {
            return _resourceManager.GetString(resourceName);
        }

        /// <summary>
        /// 获取颜色资源.
        /// </summary>
        /// <param name="resourceName">资源名称.</param>
        /// <returns>Color.</returns>
        public Color GetColor(string resourceName)
        {
            string str = _resourceManager.GetString(resourceName);
            // A missing colour entry falls back to white instead of failing.
            if (str == null)
            {
                return Color.White;
            }

            // The text must hold six hex digits RRGGBB once spaces and '#' are removed. For
            // example, "#1E90FF" gives R=0x1E=30, G=0x90=144, B=0xFF=255 with alpha fixed at 255.
            // Fewer than six characters makes Substring throw, non-hex characters make int.Parse
            // throw, and anything after the sixth character is ignored.
            str = str.Trim().Replace("#", "");
            return Color.FromArgb(255, int.Parse(str.Substring(0, 2), NumberStyles.HexNumber), int.Parse(str.Substring(2, 2), NumberStyles.HexNumber), int.Parse(str.Substring(4, 2), NumberStyles.HexNumber));
        }

        /// <summary>
        /// 获取声音流(Audio).
        /// </summary>
        /// <param name="resourceName">资源名称.</param>
        /// <returns>Unmanaged memory stream.</returns>
        public object GetAudio(string resourceName)
        {
            // The object is returned untyped, so the caller casts it to the stream type it
            // expects.
            return _resourceManager.GetObject(resourceName);
        }
    }
}
