/*
 * Bridge handler that clears a conversation's unread count. It parses the page's JSON into the
 * typed input, builds an async TIM command from the request's command, sn and context CommandId,
 * and passes that command to the SDK call. It returns null both on success and on failure, and on
 * failure logs only the exception message.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Communication.Inputs.IM;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.Service.Common;
using Galvivel.Windows.TIMSdk;
using System;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.IM
{
    /// <summary>
    /// 清理会话的未读消息计数（会话ID为SDK的格式：c2c_用户ID、group_群ID）
    /// </summary>
    [BridgeProtocolApi("cleanConversationUnreadMessageCount")]
    public class CleanConversationUnreadMessageCountApi : IBridgeProtocol<Object>
    {
        public override ApiResult<Object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            try
            {
                var bp = context.JsonString.DeserializeJsonToObject<BridgeProtocol<CleanConversationUnreadMessageCountInput>>();

                // The conversation id reaches the SDK with its c2c_ or group_ prefix intact. The
                // millisecond timestamp is divided by 1000 with integer division, so 5500 ms
                // becomes 5 s.
                var timAsyncCommand = CommonService.CreateTimCommand(input.command, input.sn, context.CommandId);

                //页面给的时间戳是毫秒，SDK要的是秒
                TImSdkService.GetInstance.TIMConvCleanConversationUnreadMessageCount(bp.args.Data.conversationId, (uint)(bp.args.Data.cleanTimestamp / 1000), (uint)bp.args.Data.cleanSequence, timAsyncCommand);

                return null;
            }
            catch (Exception ex)
            {
                NLog.LogManager.GetCurrentClassLogger().Error(ex.Message);
                return null;
            }
        }
    }
}
