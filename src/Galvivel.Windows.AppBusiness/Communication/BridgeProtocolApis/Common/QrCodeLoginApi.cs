/*
 * Relays the outcome of a QR-code login, found in args.Data.result of the request JSON, to the
 * QrLogin event.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Communication.Inputs.Common;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.AppBusiness.ServiceImp;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.Models.Event;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Common
{
    [BridgeProtocolApi("cmdQrLogin")]
    public class QrCodeLoginApi : IBridgeProtocol<LoginInfoModel>
    {
        public override ApiResult<LoginInfoModel> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            BridgeProtocol<QrLoginResultInput> _args = ConvertUtil.DeserializeJsonToObject<BridgeProtocol<QrLoginResultInput>>(context.JsonString);
            // No login info is stored here; the result is passed to subscribers as received.
            EventHelper.QrLogin?.Invoke(_args.args.Data.result);

            // Returns null instead of an ApiResult object.
            return null;
        }
    }
}
