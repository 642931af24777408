/*
 * Reports network connectivity to the page as a status number read from the NetStatusService
 * singleton.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Models.Common;
using Galvivel.Windows.Service.Network;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Common
{
    [BridgeProtocolApi("queryNetStatus")]
    public class QueryNetStatusApi : IBridgeProtocol<NetStausViewModel>
    {
        public override ApiResult<NetStausViewModel> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            // The value is read from the service singleton's IsConnected at the moment of the
            // call.
            bool isConnected = NetStatusService.GetInstance().IsConnected;

            // The flag is mapped to an integer: connected gives status 1, otherwise status 0.
            return new ApiResult<NetStausViewModel> { ServiceResult = new WebApiResult<NetStausViewModel>
            {
                InnerData = new NetStausViewModel
                {
                    status = isConnected ? 1 : 0
                }
            } };
        }
    }
}
