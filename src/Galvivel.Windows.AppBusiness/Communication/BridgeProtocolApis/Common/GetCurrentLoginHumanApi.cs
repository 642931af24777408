/*
 * Answers getCurrentLoginHuman by mapping the logged-in doctor's info from AppBaseConfig into a
 * CurrentLoginHumanInfoOutput and returning it as the call's data.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common.Helper;
using Galvivel.Windows.Models.CloudConsultingRoom.Organize;
using Galvivel.Windows.Models.Request.Consult;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Common
{
    /// <summary>
    /// 查询当前登录用户的坐席信息
    /// </summary>
    [BridgeProtocolApi("getCurrentLoginHuman")]
    public class GetCurrentLoginHumanApi : IBridgeProtocol<CurrentLoginHumanInfoOutput>
    {
        /// <summary>
        /// 执行
        /// </summary>
        /// <param name="input"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override ApiResult<CurrentLoginHumanInfoOutput> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            // The mapping runs on each call, so the answer reflects whatever DoctorInfo holds at
            // that moment; the request content is ignored, and DoctorInfo is handed to MapTo as it
            // stands.
            return new ApiResult<CurrentLoginHumanInfoOutput>
            {
                ServiceResult = new WebApiResult<CurrentLoginHumanInfoOutput>
                {
                    InnerData = BaseModel.AppBaseConfig.Instance.DoctorInfo.MapTo<BaseModel.Models.LoginUserDoctorInfo, CurrentLoginHumanInfoOutput>()
                }
            };
        }
    }
}
