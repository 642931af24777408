/*
 * Closes the view that issued the popView call, found through the browser's Tag as a GalvivelJsApi
 * and its ownerForm.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using System;
using Galvivel.Windows.BaseModel.GalvivelWindows;
using Galvivel.Windows.Models.Event;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Common
{
    /// <summary>
    /// 隐藏
    /// </summary>
    [BridgeProtocolApi("popView")]
    public class PopViewApi : IBridgeProtocol<object>
    {
        /// <summary>
        /// 执行
        /// </summary>
        /// <param name="input"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            try
            {
                if (context?.Browser != null)
                {
                    var jsApi = context?.Browser?.Tag as GalvivelJsApi;
                    if (jsApi != null)
                    {
                        var currentform = jsApi.ownerForm;
                        if (currentform != null)
                        {
                            // A form implementing IWindowApi is left open and the
                            // RemoveUserControl event is raised instead; with no subscriber, the
                            // ?. makes the call do nothing.
                            if (currentform is IWindowApi)
                            {
                                EventHelper.RemoveUserControl?.Invoke();
                            }
                            else
                            {
                                // Invoke runs Hide and Close on the thread that owns the form,
                                // which Windows Forms requires for these calls, and it blocks
                                // until they finish.
                                currentform?.Invoke(new Action(() =>
                                {
                                    currentform.Hide();
                                    currentform.Close();
                                }));
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            // Any exception is swallowed, and the same default result is returned whether or not a
            // view was closed.
            return new ApiResult<object>();
        }
    }
}
