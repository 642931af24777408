/*
 * Carries per-call state to a handler: the raw JSON text, which handlers parse again into typed
 * messages, a command id, and the ChromiumWebBrowser the call came from. The parameterless
 * constructor leaves these at null and zero.
 */
using Galvivel.Windows.CefBrowser;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocols
{
    public class BridgeProtocolContext
    {
        public BridgeProtocolContext()
        {

        }
        public BridgeProtocolContext(long commandId, string jsonString, ChromiumWebBrowser browserWpf)
        {
            CommandId = commandId;
            JsonString = jsonString;
            Browser = browserWpf;
        }

        public string JsonString { get; set; }
        public long CommandId { get; set; }
        public ChromiumWebBrowser Browser { get; set; }
    }
}
