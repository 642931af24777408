/*
 * Handles "getLocalUserInfo" synchronously, without the SDK. It builds a view model from the app's
 * global config, taking the user id from the stored TIM signature and the real name from the user
 * info. The model is returned as the inner data of the result.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Communication.Inputs.IM;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.IM
{
    [BridgeProtocolApi("getLocalUserInfo")]
    public class GetLocalUserInfoApi : IBridgeProtocol<LocalUserInfoViewModel>
    {
        public override ApiResult<LocalUserInfoViewModel> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            // userId is left null when no TimUserSig is stored, instead of throwing.
            LocalUserInfoViewModel luiv = new LocalUserInfoViewModel()
            {
                userId = AppBaseConfig.Instance.SystemConfigs.TimUserSig?.userId,
                realName = AppBaseConfig.Instance.UserInfo.name
            };

            return new ApiResult<LocalUserInfoViewModel>
            {
                ServiceResult = new WebApiResult<LocalUserInfoViewModel>
                {
                    InnerData = luiv
                }
            };
        }
    }
}
