/*
 * Completes a QR-code app login by storing the token sent by the page as the global login info and
 * reporting it to QrLogin subscribers.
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
    [BridgeProtocolApi("cmdAppQrLogin")]
    public class QrCodeAppLoginApi : IBridgeProtocol<LoginInfoModel>
    {
        public override ApiResult<LoginInfoModel> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            BridgeProtocol<QrAppLoginResultInput> _args = ConvertUtil.DeserializeJsonToObject<BridgeProtocol<QrAppLoginResultInput>>(context.JsonString);
            // The new model carries only the token, and any fields of an earlier LoginInfo are
            // discarded.
            AppBaseConfig.Instance.LoginInfo = new LoginInfoModel { token = _args.args.Data.token };

            ApiResult<LoginInfoModel> result = new ApiResult<LoginInfoModel> { ServiceResult = new WebApiResult<LoginInfoModel> { InnerData = AppBaseConfig.Instance.LoginInfo } };
            // Runs after LoginInfo is set, so subscribers already see the new token. They receive
            // the very object that is returned.
            EventHelper.QrLogin?.Invoke(result);

            return result;
        }
    }
}
