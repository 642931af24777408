/*
 * Hosts a browser on a WinForms form and binds a GalvivelJsApi to it under that name, so a test
 * can act as the page side of the bridge. Send wraps a command in a JSON envelope and runs a
 * script that passes it to webCallAppV2. Replies are read back from the scripts the browser
 * recorded, taking each appCallWebV2(...) call and parsing its argument. Call pairs Send with
 * WaitFor on the same sn, and Dispose releases the JsApi before the form goes away.
 */
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel.GalvivelWindows;
using Galvivel.Windows.CefBrowser;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Galvivel.Windows.Tests
{
    /// <summary>
    /// 测试中的页面：客户端窗体的做法（浏览器 + 绑定 GalvivelJsApi），页面通过 GalvivelJsApi.webCallAppV2 调用，
    /// 客户端经 appCallWebV2 回给页面的脚本从浏览器替身的 ExecutedScripts 读出
    /// </summary>
    public sealed class BridgePage : Form, IWindowUseBrower
    {
        public ChromiumWebBrowser Browser { get; }
        public GalvivelJsApi JsApi { get; }

        public BridgePage(string url = "http://galvivel.app/workbench/1.0.0/index.html")
        {
            Browser = new ChromiumWebBrowser(url);
            JsApi = new GalvivelJsApi(Browser, this);
            // Legacy binding is switched on before Register, so the name GalvivelJsApi resolves in
            // the scripts that Send runs.
            Browser.JavascriptObjectRepository.Settings.LegacyBindingEnabled = true;
            Browser.JavascriptObjectRepository.Register("GalvivelJsApi", JsApi, isAsync: true, options: CefSharp.BindingOptions.DefaultBinder);
        }

        /// <summary>
        /// Required by IWindowUseBrower; it does nothing here, so a bridge request to close the
        /// window leaves this test form open.
        /// </summary>
        public void CloseWindow()
        {
        }

        /// <summary>页面调用一个命令，返回其 sn</summary>
        public string Send(string command, object data = null, object config = null, string version = "2.0")
        {
            var sn = Guid.NewGuid().ToString("n");
            // Null config or data become empty objects, so the handler always finds objects under
            // args; the sn is a fresh 32-digit hex Guid for each call.
            var json = JsonConvert.SerializeObject(new { version, command, sn, args = new { config = config ?? new { }, data = data ?? new { }, timestamp = DateTime.Now.Ticks } });
            // The envelope is serialized a second time into a JSON string literal, so webCallAppV2
            // gets one string argument: {"a":1} becomes "{\"a\":1}".
            Browser.RunPageCall("GalvivelJsApi.webCallAppV2(" + JsonConvert.SerializeObject(json) + ")");
            return sn;
        }

        /// <summary>页面调用一个命令，等它的应答（appCallWebV2 中 sn 相同的一条）</summary>
        public JObject Call(string command, object data = null, object config = null, string version = "2.0", int timeoutMs = 10000)
        {
            var sn = Send(command, data, config, version);
            return WaitFor(m => (string)m["sn"] == sn, timeoutMs);
        }

        /// <summary>客户端回给页面的全部消息（appCallWebV2 的参数）</summary>
        public List<JObject> Messages()
        {
            // Keeps only the scripts of the form appCallWebV2("…"), cuts off the prefix and the
            // closing parenthesis, decodes the string literal and parses it. For example
            // appCallWebV2("{\"sn\":\"x\"}") yields {"sn":"x"}. Every call returns all replies so
            // far, which is why callers match on a field such as sn.
            return Browser.ExecutedScripts.ToList()
                .Where(s => s.StartsWith("appCallWebV2("))
                .Select(s => JObject.Parse(JsonConvert.DeserializeObject<string>(s.Substring("appCallWebV2(".Length, s.Length - "appCallWebV2(".Length - 1))))
                .ToList();
        }

        /// <summary>等待一条满足条件的消息</summary>
        public JObject WaitFor(Func<JObject, bool> match, int timeoutMs = 10000)
        {
            // The deadline uses wall-clock time; each pass re-reads and re-parses every recorded
            // message, then sleeps 20 ms.
            var end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (DateTime.Now < end)
            {
                var found = Messages().FirstOrDefault(match);
                if (found != null) return found;
                Thread.Sleep(20);
            }
            // The timeout message lists every reply received, to show what arrived in place of the
            // expected one.
            throw new TimeoutException("no appCallWebV2 message matched; got: " + string.Join("\n", Messages()));
        }

        protected override void Dispose(bool disposing)
        {
            // JsApi.Release runs only on explicit disposal, before the form's own cleanup.
            if (disposing) JsApi.Release();
            base.Dispose(disposing);
        }
    }
}
