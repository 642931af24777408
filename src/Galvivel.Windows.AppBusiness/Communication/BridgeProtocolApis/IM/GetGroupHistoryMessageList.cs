/*
 * Handles the "getGroupHistoryMessageList" bridge request. It turns the request JSON into a
 * message-list query for a group conversation and passes it to the SDK service. DoExecute reads
 * the group id, the page size and an optional anchor message. GetLastMessage rebuilds that anchor
 * as an SDK Message, taking its times and random part from the message id. Any exception,
 * including one from a malformed id, is logged and yields null.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Communication.Inputs.IM;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.Service.Common;
using Galvivel.Windows.TIMSdk;
using Galvivel.Windows.TIMSdk.GalvivelModels;
using Galvivel.Windows.TIMSdk.TIMEntity;
using Galvivel.Windows.TIMSdk.TIMEntity.Message;
using Galvivel.Windows.TIMSdk.TIMEnum;
using System;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.IM
{
    [BridgeProtocolApi("getGroupHistoryMessageList")]
    public class GetGroupHistoryMessageListApi : IBridgeProtocol<Object>
    {
        public override ApiResult<Object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            try
            {
                // The typed arguments are read again from the raw JSON in the context; input only
                // supplies command and sn for the command object.
                BridgeProtocol<LocalGroupMessageInput> bp = context.JsonString.DeserializeJsonToObject<BridgeProtocol<LocalGroupMessageInput>>();
                var timAsyncCommand = CommonService.CreateTimCommand(input.command, input.sn, context.CommandId);

                // Both direction flags are fixed, so only the anchor message and the count come
                // from the request.
                MsgGetMsgListParam getMsgListParam = new MsgGetMsgListParam()
                {
                    Msg_Getmsglist_Param_Last_Msg = GetLastMessage(bp.args.Data.lastMsg.ToString()),
                    Msg_Getmsglist_Param_Count = bp.args.Data.count,
                    Msg_Getmsglist_Param_Is_Ramble = true,
                    Msg_Getmsglist_Param_Is_Forward = false
                };

                TImSdkService.GetInstance.TIMMsgGetMsgList(bp.args.Data.groupID, TIMConvType.kTIMConv_Group, getMsgListParam, timAsyncCommand);

                return null;
            }
            catch (Exception ex) {
                NLog.LogManager.GetCurrentClassLogger().Error(ex.Message);
                return null;
            }
        }

        private Object GetLastMessage(string jsonString)
        {
            LCTXIMMessageModel bp = jsonString.DeserializeJsonToObject<LCTXIMMessageModel>();

            // Only the exact text "{}" counts as no anchor, and then an empty object is sent; "{
            // }" with a space takes the other branch.
            if (jsonString == "{}")
            {
                return new object() ;
            }
            else
            {
                Message message = new Message()
                {
                    message_msg_id = bp.msgId,
                    Message_Sender = bp.sender,
                    Message_Seq = bp.seq,
                    Message_Conv_Id = bp.groupId,
                    Message_Conv_Type = TIMConvType.kTIMConv_Group,
                    Message_Unique_Id = bp.uniqueId
                };

                if (!string.IsNullOrEmpty(bp.msgId))
                {
                    // An id such as "x-100-7" splits into three parts, giving client and server
                    // time 100 and rand 7. Ids with another number of dashes leave these fields
                    // unset. Non-numeric or overflowing parts throw, and DoExecute catches that.
                    string[] arr = bp.msgId.Split('-');
                    if (arr.Length == 3)
                    {
                        message.Message_Client_Time = Convert.ToInt32(arr[1]);
                        message.Message_Server_Time = Convert.ToInt32(arr[1]);
                        message.Message_Rand = Convert.ToUInt32(arr[2]);
                    }
                }

                return message;
            }
        }
    }
}
