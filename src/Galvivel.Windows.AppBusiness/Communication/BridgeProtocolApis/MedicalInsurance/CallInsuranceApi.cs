/*
 * Handles the "callInsurance" bridge request by reading a typed insurance input from the request
 * JSON, passing it to InsuranceService.CallInsuranceApi, and wrapping whatever the service returns
 * in an ApiResult tagged with the request's sn and the current time.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.MedicalInsurance.MedicalInsurance;
using Galvivel.Windows.SystemLog;
using Newtonsoft.Json;
using System;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.MedicalInsurance
{
    /// <summary>
    /// 调用医保API
    /// </summary>
    [BridgeProtocolApi("callInsurance")]
    public class CallInsuranceApi : IBridgeProtocol<InsuranceApiOutput>
    {
        public override ApiResult<InsuranceApiOutput> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            // The request is parsed a second time from the context's raw JSON, as a generic
            // BridgeProtocol, so that args.Data comes back typed as InsuranceApiInput.
            var bridgeProtocol = context.JsonString.DeserializeJsonToObject<BridgeProtocol<InsuranceApiInput>>();
            // If deserialization yields null, the service receives a null input.
            var insuranceApiInput = bridgeProtocol?.args.Data;
            WebApiResult<InsuranceApiOutput> callInsuranceApi = InsuranceService.CallInsuranceApi(insuranceApiInput);

            // Flag is true and Message and Code are empty whatever the service returned, so the
            // outcome is carried only in ServiceResult. Timestamp is milliseconds since the Unix
            // epoch in UTC; for example, 1970-01-01 00:00:01 UTC gives 1000.
            return new ApiResult<InsuranceApiOutput>
            {
                Flag = true,
                Message = string.Empty,
                Code = string.Empty,
                Sid = input.sn,
                Timestamp = (long)(DateTime.Now.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds,
                ServiceResult = callInsuranceApi
            };
        }
    }
}
