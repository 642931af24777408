/*
 * Downloads a URL as a web resource and, if that succeeds, opens it in a sub window of the main
 * form. The bool returned by the download decides whether the window opens and is also sent back
 * as InnerData.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.BaseModel.GalvivelWindows;
using Galvivel.Windows.Common;
using Galvivel.Windows.NetRequest;
using Galvivel.Windows.Service.Apis;
using Galvivel.Windows.WebResourceManage;
using System;
using System.Windows.Forms;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Common
{
    [BridgeProtocolApi("cmdAppOpenUrl")]
    public class CmdAppOpenUrlApi : IBridgeProtocol<object>
    {
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            var model = ConvertUtil.DeserializeJsonToObject<BridgeProtocol<OpenWindowArgs>>(context.JsonString);

            // Starts as true, so a request without Data reports success even though no window
            // opens.
            var result = true;

            var openWindowArgs = model.args.Data;
            if (openWindowArgs != null)
            {
                // The url is percent-decoded first, so "a%20b" becomes "a b" before the download.
                var url = Uri.UnescapeDataString(openWindowArgs.url);
                result = WebResourceManager.GetInstance(CommonApi.RecordOssFileDownloadBehavior).DownloadSingleResource(url);
            }

            if (result)
            {
                if (openWindowArgs != null)
                {
                    // windowKind is overwritten with this command's name before the args reach
                    // OpenSubWindow.
                    openWindowArgs.windowKind = "cmdAppOpenUrl";
                    AppBaseConfig.Instance.MainForm.OpenSubWindow(openWindowArgs);
                }
            }

            return new ApiResult<object>()
            {
                ServiceResult = new WebApiResult<object>()
                {
                    InnerData = result
                }
            };
        }
    }
}
