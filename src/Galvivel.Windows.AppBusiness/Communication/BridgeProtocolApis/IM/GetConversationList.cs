/*
 * Bridge handler that asks the SDK for the local conversation list; it needs no request arguments
 * beyond the command, sn and CommandId that form the async command.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Service.Common;
using Galvivel.Windows.TIMSdk;
using System;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.IM
{
    /// <summary>
    /// 获取会话列表（结果由 TimNoticeH5Handler 异步回给页面）
    /// </summary>
    [BridgeProtocolApi("getConversationList")]
    public class GetConversationListApi : IBridgeProtocol<Object>
    {
        public override ApiResult<Object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            try
            {
                var timAsyncCommand = CommonService.CreateTimCommand(input.command, input.sn, context.CommandId);

                TImSdkService.GetInstance.TIMConvGetLocalConvList(timAsyncCommand);

                // Returns null straight after starting the SDK call; errors are logged with their
                // stack trace.
                return null;
            }
            catch (Exception ex)
            {
                NLog.LogManager.GetCurrentClassLogger().Error(ex.Message + ex.StackTrace);
                return null;
            }
        }
    }
}
