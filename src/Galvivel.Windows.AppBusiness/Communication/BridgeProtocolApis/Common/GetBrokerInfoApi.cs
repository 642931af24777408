/*
 * Answers getBrokerInfo with an empty WebApiResult typed for ReportOssFailedDataModel; the input
 * and context are not read, so every call gets the same default-valued response.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Communication.Inputs.Database;
using Galvivel.Windows.AppBusiness.Communication.Outputs;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.BaseModel.Logger;
using Galvivel.Windows.Common;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Common
{
    /// <summary>
    /// 获取信息
    /// </summary>
    [BridgeProtocolApi("getBrokerInfo")]
    public class GetBrokerInfoApi : IBridgeProtocol<ReportOssFailedDataModel>
    {
        /// <summary>
        /// 执行
        /// </summary>
        /// <param name="input"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override ApiResult<ReportOssFailedDataModel> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            // A fresh WebApiResult is created on each call, so callers never share an instance,
            // and InnerData keeps whatever default its constructor sets.
            return new ApiResult<ReportOssFailedDataModel>
            {
                ServiceResult = new WebApiResult<ReportOssFailedDataModel>()
            };
        }
    }
}
