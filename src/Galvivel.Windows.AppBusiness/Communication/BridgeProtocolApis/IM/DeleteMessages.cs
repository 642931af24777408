/*
 * Bridge handler that deletes selected messages from one conversation. Each message from the page
 * becomes an SDK Message with its id, sender, sequence and unique id, plus the request's
 * conversation id and type. The resulting list goes to the SDK delete call with an async command.
 * Errors are logged, and null is returned either way.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Communication.Inputs.IM;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.Service.Common;
using Galvivel.Windows.TIMSdk;
using Galvivel.Windows.TIMSdk.TIMEntity.Message;
using Galvivel.Windows.TIMSdk.TIMEnum;
using System;
using System.Linq;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.IM
{
    /// <summary>
    /// 删除会话中的消息
    /// </summary>
    [BridgeProtocolApi("deleteMessages")]
    public class DeleteMessagesApi : IBridgeProtocol<Object>
    {
        public override ApiResult<Object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            try
            {
                var bp = context.JsonString.DeserializeJsonToObject<BridgeProtocol<DeleteMessageInput>>();

                var timAsyncCommand = CommonService.CreateTimCommand(input.command, input.sn, context.CommandId);

                // The page's number is cast straight to the SDK enum. The conversation id is used
                // as given, with none of the prefix stripping the delete-conversation handler
                // does.
                var type = (TIMConvType)bp.args.Data.conversationType;
                var messages = bp.args.Data.messages.Select(m => new Message()
                {
                    message_msg_id = m.msgId,
                    Message_Sender = m.sender,
                    Message_Seq = m.seq,
                    Message_Conv_Id = bp.args.Data.conversationId,
                    Message_Conv_Type = type,
                    Message_Unique_Id = m.uniqueId
                }).ToList();

                TImSdkService.GetInstance.TIMMsgListDelete(bp.args.Data.conversationId, type, messages, timAsyncCommand);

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
