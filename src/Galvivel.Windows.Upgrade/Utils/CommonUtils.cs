using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace Galvivel.Windows.Upgrade.Utils
{
    /// <summary>
    /// 升级程序的通用方法
    /// </summary>
    public static class CommonUtils
    {
        /// <summary>
        /// 文件MD5（小写十六进制，与 updateInfo.json 的 fileHash 一致）
        /// </summary>
        public static string GetMD5HashFromFile(string fileName)
        {
            using (var md5 = MD5.Create())
            using (var stream = File.OpenRead(fileName))
            {
                // "x2" gives two lowercase hex digits per byte, so the 16-byte MD5 becomes a
                // 32-character string. Callers still compare it ignoring case.
                return string.Concat(md5.ComputeHash(stream).Select(b => b.ToString("x2")));
            }
        }

        /// <summary>
        /// 升级清单中的文件名（\Update\a.dll 或 Update/a.dll）转为本机的相对路径（Update\a.dll，Linux 下 Update/a.dll）
        /// </summary>
        public static string ToRelativePath(string fileName)
        {
            // Empty segments are dropped, so leading or doubled separators vanish: "\Update\a.dll"
            // becomes "Update\a.dll". A null or separator-only name yields "", which callers skip.
            return string.Join(Path.DirectorySeparatorChar.ToString(), (fileName ?? "").Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries));
        }
    }
}
