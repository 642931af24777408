/*
 * Bridge handler that deletes a conversation. It turns the page's prefixed conversation id into
 * the bare id and conversation type the SDK expects, then calls the SDK delete with an async
 * command built from command, sn and CommandId. Errors are logged, and null is returned either
 * way.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Communication.Inputs.IM;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.Service.Common;
using Galvivel.Windows.TIMSdk;
using Galvivel.Windows.TIMSdk.TIMEnum;
using System;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.IM
{
    /// <summary>
    /// 删除会话
    /// </summary>
    [BridgeProtocolApi("deleteConversation")]
    public class DeleteConversationApi : IBridgeProtocol<Object>
    {
        public override ApiResult<Object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            try
            {
                var bp = context.JsonString.DeserializeJsonToObject<BridgeProtocol<DeleteConversationInput>>();

                var timAsyncCommand = CommonService.CreateTimCommand(input.command, input.sn, context.CommandId);

                // C2C is the default, so a null, empty or unprefixed id is sent as given with the
                // C2C type.
                TIMConvType type = TIMConvType.kTIMConv_C2C;
                var conversationId = bp.args.Data.conversationId;
                if (!string.IsNullOrEmpty(conversationId))
                {
                    // Example: "group_abc" becomes "abc" with the group type, and "c2c_u1" becomes
                    // "u1" with the C2C type.
                    if (conversationId.StartsWith("c2c_"))
                    {
                        type = TIMConvType.kTIMConv_C2C;
                        conversationId = conversationId.Replace("c2c_", "");
                    }
                    else if (conversationId.StartsWith("group_"))
                    {
                        type = TIMConvType.kTIMConv_Group;
                        conversationId = conversationId.Replace("group_", "");
                    }
                }

                TImSdkService.GetInstance.TIMConvDelete(conversationId, type, timAsyncCommand);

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
