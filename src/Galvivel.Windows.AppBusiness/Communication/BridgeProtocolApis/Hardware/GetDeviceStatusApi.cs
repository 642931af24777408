/*
 * Reports the hardware device status held in AppBaseConfig and sets both the result's Flag and the
 * service's Success to true. The stored status object is returned as it is, and the devices are
 * not checked again here.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.BaseModel;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Hardware
{
    [BridgeProtocolApi("cmdGetDeviceStatus")]
    public class GetDeviceStatusApi : Protocol.IBridgeProtocol<HardDeviceStatusModel>
    {
        public override ApiResult<HardDeviceStatusModel> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            return new ApiResult<HardDeviceStatusModel>
            {
                Flag = true,
                ServiceResult = new WebApiResult<HardDeviceStatusModel>
                {
                    Success = true,
                    InnerData = AppBaseConfig.Instance.HardDeviceStatus
                }
            };
        }
    }
}
