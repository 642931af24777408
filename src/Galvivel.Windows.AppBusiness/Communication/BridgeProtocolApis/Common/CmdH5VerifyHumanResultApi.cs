/*
 * Passes the result of a human-verification step from the page to the app by forwarding the form,
 * code and token from the request to NoticeVerifyHumanResult subscribers. A blank result is
 * returned whether or not anyone listens.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Communication.Inputs.Common;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.Models.Event;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Common
{
    [BridgeProtocolApi("cmdH5VerifyHumanResult")]
    public class CmdH5VerifyHumanResultApi : IBridgeProtocol<object>
    {
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            var result = ConvertUtil.DeserializeJsonToObject<BridgeProtocol<VerifyHumanResult>>(context.JsonString);

            // Only a null request is skipped here; args and Data are read without null checks.
            if (result != null)
            {
                EventHelper.NoticeVerifyHumanResult?.Invoke(result.args.Data.form,result.args.Data.code, result.args.Data.token);
            }

            return new ApiResult<object>();
        }

    }
}
