/*
 * Turns a request about an app function's visibility into a sidebar show or hide event. Only the
 * AppMedicineSidebar function type is acted on; any other type, or a missing type, does nothing. A
 * blank result is returned in every case.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Communication.Inputs.Common;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.Models.Event;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Common
{
    [BridgeProtocolApi("cmdAppFunctionVisible")]
    public class CmdAppFunctionVisible : IBridgeProtocol<object>
    {
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            var data = ConvertUtil.DeserializeJsonToObject<BridgeProtocol<AppFunctionVisibleInput>>(context.JsonString);
            // The null-conditional reads let a missing args, Data or data level yield null instead
            // of throwing.
            int? functionType = data?.args?.Data?.type;
            bool? isShow = data?.args?.Data?.data?.isShow;
            if (functionType != null)
            {
                if (functionType == (int)AppFunctionType.AppMedicineSidebar)
                {
                    // Only an explicit isShow of false hides the sidebar; true or an absent isShow
                    // both show it.
                    if (isShow != null && isShow == false)
                    {
                        EventHelper.SidebarShowStatus?.Invoke(false);
                    }
                    else if (EventHelper.SidebarShowStatus != null)
                    {
                        EventHelper.SidebarShowStatus?.Invoke(true);
                    }
                }
            }
            return new ApiResult<object>();
        }
    }
}
