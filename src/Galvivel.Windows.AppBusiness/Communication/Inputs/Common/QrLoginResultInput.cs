/*
 * QR login result as BaseData, wrapping an ApiResult of LoginInfoModel together with its own
 * timestamp.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.BaseModel;

namespace Galvivel.Windows.AppBusiness.Communication.Inputs.Common
{
    public class QrLoginResultInput: BaseData
    {
        public ApiResult<LoginInfoModel> result { get; set; }
        public long timestamp { get; set; }
    }
}
