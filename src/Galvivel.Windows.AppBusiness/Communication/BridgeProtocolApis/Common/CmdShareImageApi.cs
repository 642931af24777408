/*
 * Takes an image url from the request and raises SaveFile with it and true. An empty or missing
 * url raises nothing, and the blank result is the same either way.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Communication.Inputs.Common;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.BaseModel.GalvivelWindows;
using Galvivel.Windows.Common;
using Galvivel.Windows.Models.Event;
using System.Windows.Forms;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Common
{
    [BridgeProtocolApi("cmdShareImage")]
    public class CmdShareImageApi : IBridgeProtocol<object>
    {
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            var url = ConvertUtil.DeserializeJsonToObject<BridgeProtocol<DownloadInput>>(context.JsonString)?.args?.Data?.url;
            if (!string.IsNullOrEmpty(url))
            {
                // This command passes true with a url, while the base64 image command passes a
                // local path with false.
                EventHelper.SaveFile?.Invoke(url, true);
            }
            return new ApiResult<object>();
        }
    }
}
