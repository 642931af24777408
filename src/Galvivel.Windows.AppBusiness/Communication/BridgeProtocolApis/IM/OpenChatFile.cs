/*
 * Handles "openChatFile" by asking the main form to open a sub window of kind "openChatFile" for
 * the requested file URL and type. Unlike the SDK handlers it completes synchronously and returns
 * an empty ApiResult instead of null.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Communication.Inputs.IM;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.BaseModel.GalvivelWindows;
using Galvivel.Windows.Common;
using System;
using System.Windows.Forms;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.IM
{
    [BridgeProtocolApi("openChatFile")]
    public class OpenChatFileApi : IBridgeProtocol<Object>
    {
        public override ApiResult<Object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            // There is no try/catch here, so an exception from parsing or opening the window
            // reaches the caller of DoExecute. Missing args or Data just skip the window.
            var bp = context.JsonString.DeserializeJsonToObject<BridgeProtocol<OpenChatFileInput>>();
            if (bp.args != null && bp.args.Data != null)
            {
                OpenWindowArgs openWindowArgs = new OpenWindowArgs()
                {
                    windowKind = "openChatFile",
                    type = bp.args.Data.type.ToString(),
                    url = bp.args.Data.fileUrl,
                    config = new OpenBroadcastConfig()
                    {
                        type = "openChatFile"
                    }
                };

                AppBaseConfig.Instance.MainForm.OpenSubWindow(openWindowArgs);
            }

            return new ApiResult<object>();
        }
    }
}
