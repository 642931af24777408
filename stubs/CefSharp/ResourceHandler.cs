// STAND-IN for CefSharp (the Chromium renderer, which cannot run here): the scheme-handler side of CefSharp. When the
// stand-in ChromiumWebBrowser loads a URL whose scheme (and domain) has a factory registered with
// CefSettings.RegisterScheme, it calls the factory's Create; a returned ResourceHandler's stream is read (synchronously,
// to the end) and shown as the page; null lets the browser fetch the URL itself. CEF's asynchronous
// Open/Read/Skip/Cancel protocol is not reproduced: there is no renderer asking for bytes. There is no CEF browser or
// frame either, so Create gets null for both.
// Users: 008 ApplicationBase (CefCustomScheme.SchemeHandlerFactory = GalvivelFolderSchemeHandlerFactory) and the
// wrapper's GalvivelFolderSchemeHandlerFactory (ISchemeHandlerFactory.Create(IBrowser, IFrame, string, IRequest),
// IRequest.Url, ResourceHandler.FromFilePath(path, mimeType, autoDisposeStream), ResourceHandler.GetMimeType(ext)).
using System;
using System.Collections.Generic;
using System.IO;

namespace CefSharp
{
    /// <summary>Creates the handler for one request of a registered scheme (null: the browser loads it itself).</summary>
    public interface ISchemeHandlerFactory
    {
        IResourceHandler Create(IBrowser browser, IFrame frame, string schemeName, IRequest request);
    }

    /// <summary>Answers one request (the stand-in browser reads ResourceHandler's Stream).</summary>
    public interface IResourceHandler : IDisposable
    {
    }

    /// <summary>The CEF browser behind a control (stand-in: none; Create gets null).</summary>
    public interface IBrowser
    {
    }

    /// <summary>A frame of a page (stand-in: Create gets null; a load error names the main frame).</summary>
    public interface IFrame
    {
        /// <summary>Whether it is the page's main frame (not an iframe).</summary>
        bool IsMain { get; }
    }

    /// <summary>A request the browser makes (stand-in: a page load, GET).</summary>
    public interface IRequest
    {
        string Url { get; }
    }

    internal sealed class Request : IRequest
    {
        public Request(string url) => Url = url;

        public string Url { get; }
    }

    /// <summary>A handler answering with a stream's content.</summary>
    public class ResourceHandler : IResourceHandler
    {
        /// <summary>
        /// Only these extensions are known. CefSharp's GetMimeType knows many more, so other
        /// extensions fall to application/octet-stream here.
        /// </summary>
        private static readonly Dictionary<string, string> MimeTypes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { ".html", "text/html" }, { ".htm", "text/html" }, { ".txt", "text/plain" }, { ".css", "text/css" },
            { ".js", "application/javascript" }, { ".json", "application/json" }, { ".xml", "text/xml" },
            { ".svg", "image/svg+xml" }, { ".png", "image/png" }, { ".jpg", "image/jpeg" }, { ".jpeg", "image/jpeg" },
            { ".gif", "image/gif" }, { ".ico", "image/x-icon" }, { ".woff", "font/woff" }, { ".woff2", "font/woff2" },
            { ".mp3", "audio/mpeg" }, { ".mp4", "video/mp4" },
        };

        private ResourceHandler(string mimeType, Stream stream, bool autoDisposeStream)
        {
            MimeType = mimeType;
            Stream = stream;
            AutoDisposeStream = autoDisposeStream;
        }

        internal string MimeType { get; }
        internal Stream Stream { get; }
        internal bool AutoDisposeStream { get; }

        /// <summary>A handler reading a file (opened now; its stream is disposed with the handler if autoDisposeStream).</summary>
        public static ResourceHandler FromFilePath(string fileName, string mimeType = null, bool autoDisposeStream = false)
        {
            return new ResourceHandler(mimeType ?? GetMimeType(Path.GetExtension(fileName)), File.OpenRead(fileName), autoDisposeStream);
        }

        /// <summary>The MIME type of a file extension (".html" or "html"); application/octet-stream if unknown.</summary>
        public static string GetMimeType(string extension)
        {
            if (string.IsNullOrEmpty(extension)) return "application/octet-stream";
            return MimeTypes.TryGetValue(extension.StartsWith(".") ? extension : "." + extension, out var mime) ? mime : "application/octet-stream";
        }

        public void Dispose()
        {
            if (AutoDisposeStream) Stream?.Dispose();
        }
    }
}
