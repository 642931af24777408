/*
 * Handles the insuranceSyncData command: it deserializes the page's args into
 * InsuranceSyncDataApiInput, passes them to InsuranceSyncDataService.GetInternalApiData, and wraps
 * that service result in an ApiResult flagged as successful.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.MedicalInsurance.MedicalInsurance;
using System;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.MedicalInsurance
{
    [BridgeProtocolApi("insuranceSyncData")]
    public class InsuranceSyncDataApi : IBridgeProtocol<object>
    {
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            var data = context.JsonString.DeserializeJsonToObject<BridgeProtocol<InsuranceSyncDataApiInput>>()?.
                args.Data;
            var syncRes = InsuranceSyncDataService.GetInternalApiData(data);
            return new ApiResult<object>()
            {
                Flag = true,
                Message = string.Empty,
                Code =string.Empty,
                Sid = input.sn,
                Timestamp = (long)(DateTime.Now.ToUniversalTime() -
                             new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds,
                ServiceResult = syncRes
            };
        }
    }
}
