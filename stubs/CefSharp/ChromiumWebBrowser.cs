// STAND-IN for CefSharp (the Chromium renderer, which cannot run here): CefSharp.WinForms.ChromiumWebBrowser as a plain
// WinForms control showing the address, the page as text (tags stripped), a log pane (the newest lines first, each cut short) and a one-line page-call box.
//   - The constructor's address is loaded once the control's handle exists (as in CefSharp); Load(url) loads now.
//     Like CefSharp's, the control fills its parent (Dock = Fill) unless the caller docks it otherwise.
//     A load runs on a background thread: the scheme handler factories registered with Cef.Initialize's settings are
//     asked first (ResourceHandler.cs), otherwise http(s) is fetched with a plain request and file: read. A failure
//     raises LoadError (on that thread, as CEF does) with a CefErrorCode; a load replaced by a newer one raises Aborted.
//     Every load is the page's main frame (there are no subframes), so the error's Frame.IsMain is true.
//     LoadHtml(html, url) shows the given HTML at that address.
//   - ExecuteScriptAsync(script) runs nothing (no JavaScript engine): it is safe from any thread, never throws, and
//     shows the script in the log pane, on stdout ("[cef] #<n> script: ...") and in ExecutedScripts / ScriptExecuted.
//   - The call box: a tester types what the page would call, e.g. GalvivelJsApi.webCallAppV2('{"command":"getAppInfo"}'),
//     presses Enter, and it is run on the bound object on a thread-pool thread (JavascriptBinding.cs). RunPageCall does
//     the same from code, on the calling thread.
// CefSharp's ExecuteScriptAsync and LoadHtml are extension methods of IWebBrowser; here they are members of the control.
// Users: the wrapper Galvivel.Windows.CefBrowser.ChromiumWebBrowser (base ctor (address, requestContext), Address,
// LoadError with its Frame.IsMain, LoadHtml, ExecuteScriptAsync) and through it 003 (AppCallWebV2) and 012 (Load, LoadError + LoadHtml,
// RequestContext, JavascriptObjectRepository, CefErrorCode, Dock/Anchor/Location/Margin/Dispose of Control).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace CefSharp
{
    /// <summary>Why a load failed (values as in Chromium's net_error_list; only those the stand-in raises or the client tests).</summary>
    public enum CefErrorCode
    {
        Failed = -2,
        Aborted = -3,
        FileNotFound = -6,
        TimedOut = -7,
        ConnectionRefused = -102,
        ConnectionAborted = -103,
        ConnectionFailed = -104,
        NameNotResolved = -105,
        InternetDisconnected = -106,
    }

    public class LoadErrorEventArgs : EventArgs
    {
        public LoadErrorEventArgs(CefErrorCode errorCode, string errorText, string failedUrl)
        {
            ErrorCode = errorCode;
            ErrorText = errorText;
            FailedUrl = failedUrl;
        }

        public CefErrorCode ErrorCode { get; }
        public string ErrorText { get; }
        public string FailedUrl { get; }
        public IFrame Frame { get; } = new MainFrame();

        private sealed class MainFrame : IFrame
        {
            public bool IsMain => true;
        }
    }
}

namespace CefSharp.WinForms
{
    public class ChromiumWebBrowser : Control
    {
        private static int lastId;
        private readonly int id = Interlocked.Increment(ref lastId);
        private readonly object sync = new object();
        private readonly JavascriptObjectRepository repository;
        private readonly List<string> executedScripts = new List<string>();
        private const int MaxPaneLines = 100, MaxPaneLineLength = 300;
        private readonly List<string> logLines = new List<string>();
        private readonly TextBox addressBox, pageBox, callBox;
        private readonly ListBox logBox;
        private string address, pendingHtml;
        private int loadSeq;
        private bool created, paneQueued;

        public ChromiumWebBrowser(string address, IRequestContext requestContext = null)
        {
            this.address = address ?? "";
            RequestContext = requestContext;
            Dock = DockStyle.Fill;
            repository = new JavascriptObjectRepository(Log);

            var panes = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
            addressBox = new TextBox { Dock = DockStyle.Top, ReadOnly = true, BackColor = Color.FromArgb(235, 240, 250) };
            pageBox = new TextBox { Dock = DockStyle.Fill, ReadOnly = true, Multiline = true, ScrollBars = ScrollBars.Vertical, BackColor = Color.White };
            logBox = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false, HorizontalScrollbar = true, BackColor = Color.FromArgb(250, 250, 240) };
            callBox = new TextBox { Dock = DockStyle.Bottom, BackColor = Color.FromArgb(255, 255, 225) };
            callBox.KeyDown += (s, e) =>
            {
                var call = callBox.Text.Trim();
                if (e.KeyCode != Keys.Enter || call.Length == 0) return;
                e.SuppressKeyPress = true;
                callBox.Clear();
                Task.Run(() => { try { RunPageCall(call); } catch (Exception) { /* logged by RunPageCall */ } });
            };
            panes.Panel1.Controls.Add(pageBox);
            panes.Panel2.Controls.Add(logBox);
            Controls.AddRange(new Control[] { panes, addressBox, callBox });
            Log("created (CefSharp stand-in, no renderer; type a page call in the bottom box) address=" + this.address);
        }

        /// <summary>Raised on the loading thread when a load fails (Aborted when a newer load replaced it).</summary>
        public event EventHandler<LoadErrorEventArgs> LoadError;

        /// <summary>Stand-in only: raised (on the caller's thread) for every script the app runs in the page.</summary>
        public event EventHandler<string> ScriptExecuted;

        public string Address
        {
            get { lock (sync) return address; }
        }

        /// <summary>Kept only (no cache or cookies here).</summary>
        public IRequestContext RequestContext { get; set; }

        public IJavascriptObjectRepository JavascriptObjectRepository => repository;

        /// <summary>Stand-in only: the scripts run in the page so far, oldest first.</summary>
        public IList<string> ExecutedScripts
        {
            get { lock (sync) return executedScripts.ToList(); }
        }

        public void Load(string url) => StartLoad(url, null);

        /// <summary>Shows html as the page at url (url becomes Address).</summary>
        public bool LoadHtml(string html, string url)
        {
            StartLoad(url, html ?? "");
            return true;
        }

        /// <summary>Runs a script in the page: here only logged and recorded. Safe from any thread; never throws.</summary>
        public void ExecuteScriptAsync(string script)
        {
            lock (sync) executedScripts.Add(script);
            Log("script: " + script);
            try
            {
                ScriptExecuted?.Invoke(this, script);
            }
            catch (Exception ex)
            {
                Log("ScriptExecuted handler threw " + ex.GetType().Name + ": " + ex.Message);
            }
        }

        /// <summary>Stand-in only: runs a page call such as GalvivelJsApi.webCallAppV2('{"command":"x"}') on the bound
        /// object, on the calling thread (the call box uses a thread-pool thread), and returns the method's result.
        /// Logs and rethrows a FormatException for an unreadable call, or what the method threw.</summary>
        public object RunPageCall(string call)
        {
            Log("page call: " + call);
            try
            {
                var result = repository.Invoke(call);
                Log("page call returned: " + (result ?? "undefined"));
                return result;
            }
            catch (Exception ex)
            {
                Log("page call failed: " + ex.GetType().Name + ": " + ex.Message);
                throw;
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            string url, html;
            lock (sync)
            {
                if (created) return;
                created = true;
                (url, html) = (address, pendingHtml);
                logBox.Items.AddRange(logLines.ToArray()); // the lines logged before the handle existed
            }
            if (url.Length > 0 || html != null) StartLoad(url, html);
        }

        protected override void Dispose(bool disposing)
        {
            Interlocked.Increment(ref loadSeq);
            base.Dispose(disposing);
        }

        /// <summary>Before the handle exists, only remembers what to load; afterwards loads on a thread-pool thread.</summary>
        private void StartLoad(string url, string html)
        {
            url = url ?? "";
            int seq = Interlocked.Increment(ref loadSeq);
            lock (sync)
            {
                (address, pendingHtml) = (url, html);
                if (!created) return;
            }
            ShowText(addressBox, url);
            Log("load " + url + (html == null ? "" : " (LoadHtml)"));
            Task.Run(() =>
            {
                string mime = "text/html", text = html, detail = null;
                var error = (CefErrorCode)0;
                try
                {
                    if (html == null) (mime, text) = Fetch(url);
                }
                catch (Exception ex)
                {
                    (error, detail) = ex is LoadFailure f ? (f.Code, f.Message) : (CefErrorCode.Failed, ex.GetType().Name + ": " + ex.Message);
                }
                if (IsDisposed) return;
                if (Volatile.Read(ref loadSeq) != seq) (error, detail) = (CefErrorCode.Aborted, "replaced by a newer load");
                if (error == 0)
                {
                    text = mime.Contains("html") ? StripTags(text) : text;
                    ShowText(pageBox, text);
                    Log($"loaded {url} ({mime}): {(text.Length > 300 ? text.Substring(0, 300) + "..." : text)}");
                    return;
                }
                // Chromium's short error text: ConnectionRefused -> ERR_CONNECTION_REFUSED
                var errorText = "ERR_" + Regex.Replace(error.ToString(), "(?<=.)([A-Z])", "_$1").ToUpperInvariant();
                Log($"load error {errorText} ({(int)error}) {detail} url={url}");
                if (error != CefErrorCode.Aborted) ShowText(pageBox, $"无法加载 {url}\r\n{errorText} ({(int)error}) {detail}");
                try
                {
                    LoadError?.Invoke(this, new LoadErrorEventArgs(error, errorText, url));
                }
                catch (Exception ex)
                {
                    Log("LoadError handler threw " + ex.GetType().Name + ": " + ex.Message);
                }
            });
        }

        /// <summary>The page's MIME type and text; throws LoadFailure with the error code Chromium would report.</summary>
        private (string mime, string text) Fetch(string url)
        {
            if (url.Length == 0 || url == "about:blank") return ("text/plain", "");
            // An unreadable URL fails with Failed here, while Chromium reports ERR_INVALID_URL
            // (-300).
            if (!Uri.TryCreate(url, UriKind.Absolute, out var uri)) throw new LoadFailure(CefErrorCode.Failed, "invalid URL");
            var settings = Cef.Settings;
            foreach (var scheme in settings?.Schemes ?? new List<CefCustomScheme>())
            {
                if (!string.Equals(scheme.SchemeName, uri.Scheme, StringComparison.OrdinalIgnoreCase) || scheme.SchemeHandlerFactory == null) continue;
                if (!string.IsNullOrEmpty(scheme.DomainName) && !string.Equals(scheme.DomainName, uri.Host, StringComparison.OrdinalIgnoreCase)) continue;
                using (var handler = scheme.SchemeHandlerFactory.Create(null, null, uri.Scheme, new Request(url)))
                {
                    if (handler == null) continue;
                    // Only a ResourceHandler's stream can be read here, so a custom
                    // IResourceHandler fails to load, while CefSharp serves any IResourceHandler.
                    if (!(handler is ResourceHandler resource)) throw new LoadFailure(CefErrorCode.Failed, handler.GetType().Name + ": the stand-in reads only ResourceHandler");
                    Log($"{scheme.SchemeHandlerFactory.GetType().Name} answers {url}");
                    return (resource.MimeType, Decode(resource.Stream));
                }
            }
            if (uri.IsFile)
            {
                if (!File.Exists(uri.LocalPath)) throw new LoadFailure(CefErrorCode.FileNotFound, uri.LocalPath);
                using (var file = File.OpenRead(uri.LocalPath)) return (ResourceHandler.GetMimeType(Path.GetExtension(uri.LocalPath)), Decode(file));
            }
            // Any other scheme fails with Failed here, while Chromium reports
            // ERR_UNKNOWN_URL_SCHEME (-302).
            if (uri.Scheme != "http" && uri.Scheme != "https") throw new LoadFailure(CefErrorCode.Failed, "unknown URL scheme");

            var request = (HttpWebRequest)WebRequest.Create(uri);
            request.Timeout = request.ReadWriteTimeout = 30000;
            if (!string.IsNullOrEmpty(settings?.UserAgent)) request.UserAgent = settings.UserAgent;
            // Of the command-line switches only no-proxy-server has an effect here, while Chromium
            // acts on the others too.
            if (settings?.CefCommandLineArgs.ContainsKey("no-proxy-server") == true) request.Proxy = null;
            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse errorPage)
            {
                response = errorPage; // an HTTP error status is a page, not a load error
            }
            catch (WebException ex)
            {
                var socket = ex.InnerException as SocketException ?? ex.InnerException?.InnerException as SocketException;
                switch (ex.Status)
                {
                    case WebExceptionStatus.NameResolutionFailure: throw new LoadFailure(CefErrorCode.NameNotResolved, ex.Message);
                    case WebExceptionStatus.Timeout: throw new LoadFailure(CefErrorCode.TimedOut, ex.Message);
                    case WebExceptionStatus.ConnectFailure when socket?.SocketErrorCode == SocketError.ConnectionRefused: throw new LoadFailure(CefErrorCode.ConnectionRefused, ex.Message);
                    case WebExceptionStatus.ConnectFailure: throw new LoadFailure(CefErrorCode.ConnectionFailed, ex.Message);
                    case WebExceptionStatus.SendFailure:
                    case WebExceptionStatus.ReceiveFailure: throw new LoadFailure(CefErrorCode.ConnectionAborted, ex.Message);
                    default: throw new LoadFailure(CefErrorCode.Failed, ex.Message);
                }
            }
            using (response)
            using (var stream = response.GetResponseStream())
            {
                return ((response.ContentType ?? "").Split(';')[0].Trim(), Decode(stream));
            }
        }

        /// <summary>Page bytes as text (UTF-8; binary content only described).</summary>
        private static string Decode(Stream stream)
        {
            var body = new MemoryStream();
            stream.CopyTo(body);
            var bytes = body.ToArray();
            // Text is always decoded as UTF-8, whatever charset the response or page declares,
            // while Chromium honours the declared charset.
            return Array.IndexOf(bytes, (byte)0, 0, Math.Min(bytes.Length, 1024)) >= 0 ? $"[{bytes.Length} bytes of binary content: not shown]" : Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
        }

        private static string StripTags(string html)
        {
            var text = Regex.Replace(html, @"<(script|style)\b.*?</\1\s*>|<!--.*?-->", " ", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            text = Regex.Replace(text, @"<(br|/p|/div|/li|/tr|/h\d|/title)\b[^>]*>", "\n", RegexOptions.IgnoreCase);
            text = WebUtility.HtmlDecode(Regex.Replace(text, @"<[^>]*>", " "));
            return string.Join("\r\n", text.Split('\n').Select(l => Regex.Replace(l, @"\s+", " ").Trim()).Where(l => l.Length > 0));
        }

        /// <summary>Writes one line to stdout ("[cef] #n ...") and the log pane. Safe from any thread.</summary>
        private void Log(string line)
        {
            Cef.Out($"#{id} {line}");
            line = DateTime.Now.ToString("HH:mm:ss ") + line.Replace("\r\n", "\\n").Replace("\r", "\\r").Replace("\n", "\\n");
            lock (sync)
            {
                // the pane keeps the newest lines, newest first, each cut short (stdout keeps them whole). It is a list box
                // (a TextBox under Mono measures every character of its whole text on each set: about a second for 100
                // lines of JSON), filled again from these lines by at most one queued refresh, however many lines come
                logLines.Insert(0, line.Length > MaxPaneLineLength ? line.Substring(0, MaxPaneLineLength) + "..." : line);
                if (logLines.Count > MaxPaneLines) logLines.RemoveAt(MaxPaneLines);
                if (!created || paneQueued) return;
                paneQueued = true;
            }
            if (!OnUiThread(() =>
            {
                string[] lines;
                lock (sync) (lines, paneQueued) = (logLines.ToArray(), false);
                logBox.BeginUpdate();
                logBox.Items.Clear();
                logBox.Items.AddRange(lines);
                logBox.EndUpdate();
            })) lock (sync) paneQueued = false;
        }

        /// <summary>Sets a text box on the UI thread; before the handle exists or after disposal, nothing.</summary>
        private void ShowText(TextBox box, string text) => OnUiThread(() => box.Text = text);

        /// <summary>Queues an action on the UI thread; false (nothing queued) before the handle exists or after disposal.</summary>
        private bool OnUiThread(Action action)
        {
            if (!IsHandleCreated || IsDisposed) return false;
            try
            {
                BeginInvoke(action);
                return true;
            }
            catch (InvalidOperationException)
            {
                return false; // handle gone meanwhile
            }
        }

        private sealed class LoadFailure : Exception
        {
            public LoadFailure(CefErrorCode code, string detail) : base(detail) => Code = code;

            public CefErrorCode Code { get; }
        }
    }
}
