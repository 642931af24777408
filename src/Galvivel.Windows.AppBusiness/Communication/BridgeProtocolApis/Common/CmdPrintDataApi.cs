/*
 * Returns a result with Flag true and an empty Message for every request; the input is not read.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using System.Collections.Generic;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Common
{
    [BridgeProtocolApi("cmdPrintData")]
    public class CmdPrintDataApi : IBridgeProtocol<object>
    {
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            // The pair's Key and Value are copied to Flag and Message below.
            KeyValuePair<bool, string> printData = new KeyValuePair<bool, string>(true, string.Empty);

            return new ApiResult<object>
            {
                Flag = printData.Key,
                Message = printData.Value
            };
        }
    }
}
