/*
 * Maps a request URL's path onto a root folder and serves the matching file from disk when it
 * exists inside that folder. Otherwise it returns null and provides no handler.
 */
using CefSharp;
using System;
using System.IO;

namespace Galvivel.Windows.CefBrowser
{
    /// <summary>
    /// 本地页面加载：地址路径对应的文件在 Versions 目录下时从本地读取，否则交给网络
    /// </summary>
    public class GalvivelFolderSchemeHandlerFactory : ISchemeHandlerFactory
    {
        private readonly string rootFolder;

        public GalvivelFolderSchemeHandlerFactory(string rootFolder)
        {
            this.rootFolder = rootFolder;
        }

        public IResourceHandler Create(IBrowser browser, IFrame frame, string schemeName, IRequest request)
        {
            var uri = new Uri(request.Url);
            // Percent-escapes are decoded, so %20 becomes a space. The leading slash is stripped
            // so that Combine does not treat the path as rooted, and GetFullPath collapses ".."
            // segments.
            var filePath = Path.GetFullPath(Path.Combine(rootFolder, Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/')));
            // The trailing separator keeps a root such as C:\app from matching C:\app2\x. A
            // request for "/../x" resolves outside the root and gets null.
            var rootPath = Path.GetFullPath(rootFolder).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
            if (!filePath.StartsWith(rootPath, StringComparison.OrdinalIgnoreCase) || !File.Exists(filePath))
            {
                return null;
            }

            // The MIME type is chosen from the file extension.
            return ResourceHandler.FromFilePath(filePath, ResourceHandler.GetMimeType(Path.GetExtension(filePath)), true);
        }
    }
}
