/*
 * Extends the CefSharp WinForms browser with a develop-mode flag, an opt-in error page for failed
 * main-frame loads, and a way to pass a serialized bridge message to the page's appCallWebV2
 * function.
 */
using CefSharp;
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Newtonsoft.Json;
using NLog;

namespace Galvivel.Windows.CefBrowser
{
    /// <summary>
    /// 客户端使用的浏览器控件：在 CefSharp 浏览器上加页面地址、默认错误页和客户端调用页面（appCallWebV2）
    /// </summary>
    public class ChromiumWebBrowser : CefSharp.WinForms.ChromiumWebBrowser
    {
        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 开发模式（可打开调试工具）
        /// </summary>
        public bool IsDevelopMode { get; }

        public ChromiumWebBrowser(string url, IRequestContext requestContext = null, bool isDevelopMode = false) : base(url, requestContext)
        {
            IsDevelopMode = isDevelopMode;
        }

        /// <summary>
        /// 当前页面地址
        /// </summary>
        public string GetUrl()
        {
            return Address;
        }

        /// <summary>
        /// 页面加载失败时显示默认错误页
        /// </summary>
        public void SetDefaultErrorPage()
        {
            // Each call subscribes one more handler, so it is meant to be called once per browser.
            LoadError += (sender, args) =>
            {
                // 取消加载（新的地址替换旧的）不算错误
                if (args.ErrorCode == CefErrorCode.Aborted || !args.Frame.IsMain)
                {
                    return;
                }

                _logger.Error($"页面加载失败：{args.FailedUrl} {args.ErrorCode} {args.ErrorText}");
                // Passing FailedUrl as the address keeps the failed URL shown as the current
                // Address while the error HTML is displayed.
                this.LoadHtml($"<html><body style=\"text-align:center;padding-top:100px\"><h3>页面加载失败</h3><p>{args.ErrorText}</p></body></html>", args.FailedUrl);
            };
        }

        /// <summary>
        /// 客户端调用页面：执行页面的 appCallWebV2(json)，可在任意线程调用
        /// </summary>
        public void AppCallWebV2<T>(BridgeProtocol<T> protocol) where T : new()
        {
            var json = JsonConvert.SerializeObject(protocol);
            // The protocol is serialized twice. The first pass produces JSON, and the second turns
            // that JSON into an escaped JavaScript string literal. For example, {"a":1} is sent as
            // appCallWebV2("{\"a\":1}"), so the page receives a string that it must parse itself.
            this.ExecuteScriptAsync($"appCallWebV2({JsonConvert.SerializeObject(json)})");
        }
    }
}
