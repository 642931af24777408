/*
 * Zip helpers over SharpZipLib: extract a whole archive, write a one-file archive with an optional
 * password, and list the file entries of an archive.
 */
using ICSharpCode.SharpZipLib.Zip;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Galvivel.Windows.Common
{
    /// <summary>
    /// zip 压缩解压
    /// </summary>
    public static class ZipUtil
    {
        /// <summary>
        /// 解压到目录
        /// </summary>
        public static void UnZip(string zipFile, string targetDirectory, bool overwrite = true)
        {
            // The null confirm delegate and filters extract every entry. Never skips files that
            // already exist. The final true restores entry timestamps.
            new FastZip().ExtractZip(zipFile, targetDirectory, overwrite ? FastZip.Overwrite.Always : FastZip.Overwrite.Never, null, null, null, true);
        }

        /// <summary>
        /// 压缩单个文件，可设密码
        /// </summary>
        public static void ZipFile(string sourceFile, string zipFile, string password = null)
        {
            using (var zip = new ZipOutputStream(File.Create(zipFile)))
            {
                // A null password writes an unencrypted entry. It is set before PutNextEntry so
                // that the entry is encrypted with it.
                zip.Password = password;
                // Only the file name is stored, without its folder, and the entry keeps the
                // source's last write time.
                zip.PutNextEntry(new ZipEntry(Path.GetFileName(sourceFile)) { DateTime = File.GetLastWriteTime(sourceFile) });
                using (var source = File.OpenRead(sourceFile))
                {
                    source.CopyTo(zip);
                }
                zip.CloseEntry();
            }
        }

        /// <summary>
        /// 压缩包内的文件名
        /// </summary>
        public static IEnumerable<string> GetFiles(string zipFile)
        {
            using (var zip = new ICSharpCode.SharpZipLib.Zip.ZipFile(zipFile))
            {
                // ToList runs the query before the using closes the archive. Directory entries are
                // left out, and names are paths inside the archive.
                return zip.Cast<ZipEntry>().Where(e => e.IsFile).Select(e => e.Name).ToList();
            }
        }
    }
}

namespace Galvivel.Windows.Common.GzipUtil { }
