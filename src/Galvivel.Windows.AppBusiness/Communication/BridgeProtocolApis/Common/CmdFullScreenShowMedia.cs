/*
 * Shows media full-screen over the form that owns the calling browser. It reads type,
 * backgroundAlpha and source from the request, finds the owner form through the browser's Tag, and
 * passes all of them to EventHelper.FullWindowShowMedia.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Communication.Inputs.Common;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.Models.Event;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Common
{
    [BridgeProtocolApi("cmdFullScreenShowMedia")]
    public class CmdFullScreenShowMedia : IBridgeProtocol<object>
    {
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            try
            {
                var model = ConvertUtil.DeserializeJsonToObject<BridgeProtocol<CmdFullScreenShowMediaInput>>(context.JsonString);
                var type = model?.args?.Data?.type;
                // A missing backgroundAlpha, at any level of the request, defaults to 1.
                decimal background = model?.args?.Data?.backgroundAlpha ?? decimal.One;
                var source = model?.args?.Data?.source;

                if (type != null && context != null)
                {
                    // The Tag is cast to GalvivelJsApi; a Tag of another type throws here, and the
                    // empty catch below turns that into a blank result.
                    if (context.Browser?.Tag != null)
                    {
                        var mainForm = ((GalvivelJsApi)context.Browser.Tag)?.ownerForm;

                        if (mainForm != null)
                        {
                            EventHelper.FullWindowShowMedia(mainForm, type, background, source);
                        }
                    }
                }
            }
            catch (System.Exception)
            {
            }
            return new ApiResult<object>();
        }
    }
}
