/*
 * Makes an HTTP request on behalf of the page and returns the response body as a string. The
 * request's Config supplies the headers, and its Data supplies the method, url, dataType and
 * parameters. Flag is true only when the body is non-empty.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Communication.Inputs.HttpRequest;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.NetRequest;
using System.Collections.Generic;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Common
{
    [BridgeProtocolApi("cmdGetLocalRequest")]
    class CmdGetLocalRequestApi : IBridgeProtocol<string>
    {
        public override ApiResult<string> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            var headers = new Dictionary<string, string>();

            var bridgeProtocol = ConvertUtil.DeserializeJsonToObject<BridgeProtocol<AppProxyRequestConfigInput, AppProxyRequestDataInput>>(context.JsonString);

            var requestInfo = bridgeProtocol.args.Data;

            var config = bridgeProtocol.args.Config;

            var result = string.Empty;

            // Each header value is turned into text with ToString; a repeated key makes
            // Dictionary.Add throw.
            foreach (var ss in config.headers)
            {
                headers.Add(ss.Key, ss.Value.ToString());
            }

            // The method check ignores case, so "post" matches, but dataType must be exactly
            // "JSON" or "FormData".
            if (requestInfo.method.ToUpper() == "POST")
            {
                if (requestInfo.dataType == "JSON")
                {
                    result = HttpUtils.PostJson(requestInfo.url, (IDictionary<string, object>)requestInfo.parameters, out _, headers, 60000);
                }
                else if (requestInfo.dataType == "FormData")
                {
                    result = HttpUtils.PostForm(requestInfo.url, requestInfo.parameters, out _, headers, 60000);
                }
            }
            else if (requestInfo.method.ToUpper() == "GET")
            {
                result = HttpUtils.Get(requestInfo.url, (IDictionary<string, object>)requestInfo.parameters, out _, headers, 60000);
            }

            // Any other method, or a POST with another dataType, leaves result empty, so Flag
            // comes back false. For example, a method of "PUT" sends nothing and returns Flag
            // false.
            return new ApiResult<string>
            {
                Flag = !string.IsNullOrEmpty(result),
                ServiceResult = new WebApiResult<string>
                {
                    InnerData = result
                }
            };
        }
    }
}
