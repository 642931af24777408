// STAND-IN for CefSharp (the Chromium renderer, which cannot run here): the settings side of CefSharp. Cef.Initialize
// keeps the settings so the stand-in ChromiumWebBrowser can ask the scheme handler factories registered with
// RegisterScheme when it loads a URL, and use UserAgent / "no-proxy-server" for its plain HTTP requests. The other
// settings are kept and written to stdout only. A RequestContext is accepted and kept, nothing more (no cache, no cookies).
// Users: 008 ApplicationBase.InitCefSettings (CefSharpSettings.WcfEnabled, CefSettings and its properties, LogSeverity,
// CefCommandLineArgs.Add, RegisterScheme(CefCustomScheme), Cef.Initialize(settings, performDependencyCheck:,
// browserProcessHandler: null), Cef.EnableHighDPISupport); the wrapper Galvivel.Windows.CefBrowser.Internals.CefSettings
// (base class); 012 FrmLogin, FrmLoginNoTab, FrmVerifyBox (new RequestContext(new RequestContextSettings { CachePath,
// PersistSessionCookies })), FrmLoginReverseTimeCapsule ((IRequestContext)null).
using System;
using System.Collections.Generic;
using System.Linq;

namespace CefSharp
{
    /// <summary>Process-wide CEF state (stand-in: the settings given to Initialize).</summary>
    public static class Cef
    {
        private static readonly object sync = new object();
        private static volatile WinForms.CefSettings settings;

        /// <summary>Keeps the settings for the browsers (a later call replaces them). performDependencyCheck and
        /// browserProcessHandler are ignored.</summary>
        public static bool Initialize(WinForms.CefSettings cefSettings, bool performDependencyCheck = false, IBrowserProcessHandler browserProcessHandler = null)
        {
            settings = cefSettings ?? throw new ArgumentNullException(nameof(cefSettings));
            Out("Cef.Initialize (stand-in, no Chromium): locale=" + cefSettings.Locale + " userAgent=" + cefSettings.UserAgent
                + " schemes=[" + string.Join(", ", cefSettings.Schemes.Select(s => s.SchemeName + "://" + s.DomainName + " -> " + s.SchemeHandlerFactory?.GetType().Name)) + "]"
                + " args=[" + string.Join(" ", cefSettings.CefCommandLineArgs.Select(a => a.Key + (a.Value.Length == 0 ? "" : "=" + a.Value))) + "]");
            return true;
        }

        /// <summary>Windows DPI awareness: nothing to do here.</summary>
        public static void EnableHighDPISupport()
        {
        }

        /// <summary>The settings Initialize was given (null before).</summary>
        internal static WinForms.CefSettings Settings => settings;

        /// <summary>The stand-in's stdout: one line per event, prefixed "[cef] ", line breaks written as \n. Never throws.</summary>
        internal static void Out(string line)
        {
            lock (sync)
            {
                try
                {
                    Console.Out.WriteLine("[cef] " + (line ?? "").Replace("\r\n", "\\n").Replace("\n", "\\n").Replace("\r", "\\r"));
                    Console.Out.Flush();
                }
                catch (Exception)
                {
                    // stdout closed: nothing to do
                }
            }
        }
    }

    /// <summary>Process-wide switches set before Cef.Initialize (stand-in: kept, not used).</summary>
    public static class CefSharpSettings
    {
        public static bool WcfEnabled { get; set; }
    }

    /// <summary>Browser-process events handler for Cef.Initialize (the client passes null).</summary>
    public interface IBrowserProcessHandler
    {
    }

    /// <summary>CEF log level.</summary>
    public enum LogSeverity
    {
        Default = 0,
        Disable = 99,
    }

    /// <summary>Chromium command line switches: Add("switch") or Add("switch", "value").</summary>
    public sealed class CommandLineArgDictionary : Dictionary<string, string>
    {
        public void Add(string option) => Add(option, "");
    }

    /// <summary>A scheme (and optional domain) and the factory that answers its requests.</summary>
    public sealed class CefCustomScheme
    {
        public string SchemeName { get; set; }
        public string DomainName { get; set; }
        public ISchemeHandlerFactory SchemeHandlerFactory { get; set; }
    }

    /// <summary>A browser's request context (cache and cookies in CEF; stand-in: only its settings).</summary>
    public interface IRequestContext
    {
    }

    public sealed class RequestContextSettings
    {
        public string CachePath { get; set; }
        public bool PersistSessionCookies { get; set; }
    }

    /// <summary>A separate request context (stand-in: nothing to keep apart, the settings are not used).</summary>
    public class RequestContext : IRequestContext
    {
        public RequestContext(RequestContextSettings settings)
        {
        }
    }
}

namespace CefSharp.WinForms
{
    /// <summary>Settings for Cef.Initialize.</summary>
    public class CefSettings
    {
        public CommandLineArgDictionary CefCommandLineArgs { get; } = new CommandLineArgDictionary();
        public LogSeverity LogSeverity { get; set; }
        public string AcceptLanguageList { get; set; }
        public string UserAgent { get; set; }
        public bool WindowlessRenderingEnabled { get; set; }
        public string Locale { get; set; } = "en-US";

        /// <summary>Registers a scheme's handler factory; a browser asks it when it loads a URL of that scheme (and domain).</summary>
        public void RegisterScheme(CefCustomScheme scheme) => Schemes.Add(scheme ?? throw new ArgumentNullException(nameof(scheme)));

        internal List<CefCustomScheme> Schemes { get; } = new List<CefCustomScheme>();
    }
}
