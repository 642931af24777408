/*
 * Opens a URL from the request with the system's default handler, but only an absolute http or
 * https address; anything else is ignored. Every path, failure included, returns a blank result.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.BaseModel.GalvivelWindows;
using Galvivel.Windows.Common;
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Common
{
    [BridgeProtocolApi("cmdOpenNewWindow")]
    public class CmdOpenNewWindowApi : IBridgeProtocol<object>
    {
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            try
            {
                var url = ConvertUtil.DeserializeJsonToObject<BridgeProtocol<OpenWindowArgs>>(context.JsonString).args.Data.url;

                Uri uri;
                if (Uri.TryCreate(url, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                {
                    Process.Start(url);
                }

                return new ApiResult<object>();
            }
            catch (Exception ex)
            {
                // Parse and launch errors are logged with their stack trace.
                NLogHelper.Error(ex.Message + ex.StackTrace);
                return new ApiResult<object>();
            }
        }
    }
}
