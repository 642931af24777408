using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;

namespace Galvivel.Windows.UIControl.Common.FontManage
{
    /// <summary>
    /// 字体管理：把 <see cref="fontType"/> 换算成字体；设计字体（HarmonyOS Sans SC）未安装时，
    /// 依次换用本机已安装的中文字体，保证中文正常显示
    /// </summary>
    internal static class FontManager
    {
        #region 字段

        /// <summary>
        /// 候选字体，按优先顺序
        /// </summary>
        private static readonly string[] FamilyCandidates =
        {
            "HarmonyOS Sans SC",
            "Microsoft YaHei",
            "微软雅黑",
            "PingFang SC",
            "Noto Sans CJK SC",
            "Source Han Sans SC",
            "WenQuanYi Micro Hei",
            "Droid Sans Fallback"
        };

        private static readonly object SyncRoot = new object();

        /// <summary>
        /// 已创建的字体，键为“字号|样式”
        /// </summary>
        private static readonly Dictionary<string, Font> FontCache = new Dictionary<string, Font>();

        private static string _familyName;

        #endregion

        #region 属性

        /// <summary>
        /// 实际使用的字体名称（本机第一个已安装的候选字体）
        /// </summary>
        public static string FamilyName
        {
            get
            {
                if (_familyName == null)
                {
                    lock (SyncRoot)
                    {
                        if (_familyName == null)
                        {
                            _familyName = ResolveFamilyName();
                        }
                    }
                }
                return _familyName;
            }
        }

        #endregion

        #region 公共方法

        /// <summary>
        /// 取字体类型对应的字体（同一字体类型返回同一实例，调用方不要释放）
        /// </summary>
        /// <param name="type">字体类型</param>
        public static Font GetFont(fontType type)
        {
            switch (type)
            {
                case fontType.Body:
                case fontType.Level1:
                    return GetFont(12F, FontStyle.Regular);
                case fontType.Regular_20px_Link:
                    return GetFont(20F, FontStyle.Regular);
                case fontType.H5:
                    return GetFont(24F, FontStyle.Bold);
                case fontType.SourceHanSerifOption181:
                    return GetFont(16F, FontStyle.Bold);
                default:
                    return GetFont(14F, FontStyle.Bold);
            }
        }

        /// <summary>
        /// 取指定像素字号和样式的字体（同一组合返回同一实例，调用方不要释放）
        /// </summary>
        /// <param name="pixelSize">字号（像素）</param>
        /// <param name="style">字体样式</param>
        public static Font GetFont(float pixelSize, FontStyle style)
        {
            var key = pixelSize.ToString("0.##") + "|" + (int)style;
            lock (SyncRoot)
            {
                if (!FontCache.TryGetValue(key, out var font))
                {
                    font = new Font(FamilyName, pixelSize, style, GraphicsUnit.Pixel);
                    FontCache[key] = font;
                }
                return font;
            }
        }

        /// <summary>
        /// 字体类型是否为链接样式
        /// </summary>
        /// <param name="type">字体类型</param>
        public static bool IsLink(fontType type)
        {
            return type == fontType.Regular_20px_Link;
        }

        #endregion

        #region 私有方法

        /// <summary>
        /// 在本机已安装字体中找第一个候选字体，都没有时用系统默认字体
        /// </summary>
        private static string ResolveFamilyName()
        {
            try
            {
                using (var installed = new InstalledFontCollection())
                {
                    var names = new HashSet<string>(installed.Families.Select(f => f.Name), StringComparer.OrdinalIgnoreCase);
                    var found = FamilyCandidates.FirstOrDefault(names.Contains);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            catch (Exception)
            {
                // 取不到字体列表时用系统默认字体
            }
            return SystemFonts.DefaultFont.FontFamily.Name;
        }

        #endregion
    }
}
