/*
 * Relays events from the TIM SDK to the web page hosted in a Chromium browser. The constructor
 * subscribes this instance's handlers to the static events on TimEventHelper. Each handler wraps
 * the SDK result in a BridgeProtocol envelope and pushes it with AppCallWebV2. Replies to commands
 * that the page started are matched through CommonService.TimCommands by commandId: an entry owned
 * by another page makes the handler return, and a matching entry is removed and its sn and command
 * name are echoed back. Unsolicited notifications carry a fresh GUID or an empty sn. Because the
 * events are static, UnRegisterTimEvent is what detaches an instance.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.CefBrowser;
using Galvivel.Windows.Models;
using Galvivel.Windows.Models.Event;
using Galvivel.Windows.Service.Common;
using Galvivel.Windows.TIMSdk;
using Galvivel.Windows.TIMSdk.EventHelper;
using Galvivel.Windows.TIMSdk.GalvivelModels;
using Galvivel.Windows.TIMSdk.TIMEntity.Group;
using Galvivel.Windows.TIMSdk.TIMEntity.Message;
using Galvivel.Windows.TIMSdk.TIMEnum;
using NLog;
using System;
using System.Collections.Generic;

namespace Galvivel.Windows.AppBusiness.Protocol
{
    /// <summary>
    /// TIM原生SDK相关网页通知处理
    /// </summary>
    public class TimNoticeH5Handler
    {
        /// <summary>
        /// Page that receives every push from this instance; each handler calls AppCallWebV2 on it.
        /// </summary>
        private readonly ChromiumWebBrowser _browser;
        private ILogger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Identifies the page this instance serves. A stored command whose FromJsId differs
        /// belongs to another page's handler, so it is skipped here. The value is also stamped on
        /// the default commands built when no stored command exists.
        /// </summary>
        private readonly long fromJsId;

        /// <summary>
        /// Subscription happens inside the constructor, so the instance starts receiving SDK events
        /// as soon as it is built.
        /// </summary>
        public TimNoticeH5Handler(ChromiumWebBrowser browser, long jsId)
        {
            _browser = browser;
            fromJsId = jsId;
            // RegisterTimEvent first unsubscribes this instance's handlers, so calling it twice
            // does not attach any handler twice. Removing a delegate that is not attached is a
            // no-op for C# events.
            RegisterTimEvent();
        }

        /// <summary>
        /// 注册TIM事件方法
        /// </summary>
        private void RegisterTimEvent()
        {
            //反注册事件
            UnRegisterTimEvent();
            //会话事件监听
            TimEventHelper.TimNewConvNotify += OnTimNewConvNotify;
            //会话创建事件
            TimEventHelper.TimConvCreateCallBack += OnTimConvCreateCallBack;
            //会话列表监听
            TimEventHelper.TimLocalConvList += OnTimLocalConvList;
            //删除会话
            TimEventHelper.TimDeleteConvCallback += OnTimDeletConvCallback;
            //TIM 发送消息后结果通知
            TimEventHelper.TimSendMsg += OnTimSendMsg;
            //TIM 获取会话历史消息
            TimEventHelper.TimMsgGetMsgList += OnTimMsgGetMsgList;
            //TIM  收到新消息
            TimEventHelper.TimRecvNewMsg += OnTimRecvNewMsg;
            //TIM  登录结果通知
            TimEventHelper.TimLoginCallback += OnTimLoginCallback;
            //TIM  网络状态发生改变回调
            TimEventHelper.TimNetworkStatusChanged += OnTimNetworkStatusChanged;
            //监听TIM被踢下线做处理
            TimEventHelper.TimKickedOfflineNotifyEvent += OnTimKickedOfflineNotifyEvent;
            //TIM 本地监听消息用户签名失效
            TimEventHelper.TIMUserSigExpiredCallbackEvent += OnTIMUserSigExpiredCallbackEvent;
            //TIM 获取用户资料列表信息（核心代码）
            TimEventHelper.TimGetUserProfileList += OnTimGetUserProfileList;
            //创建群聊 Call 到 JS
            TimEventHelper.TimCreateGroupCallback += OnTimCreateGroupCallback;
            //TIM获取群基础资料列表（核心代码）
            TimEventHelper.TimGetGroupInfoList += OnTimGetGroupInfoList;
            //TIM 退出群组回调
            TimEventHelper.TimQuitGroupCallback += OnTimQuitGroupCallback;
            //TIM 设置单个群基础资料回调通知
            TimEventHelper.TimSetGroupAttribute += OnTimSetGroupAttribute;
            // A second event is routed to the same handler, so both group-attribute results and
            // group-modify results are answered as setGroupInfo.
            TimEventHelper.GroupModifyGroupInfo += OnTimSetGroupAttribute;
            //TIM获取群成员资料通知	（核心代码）
            TimEventHelper.TimGetGroupMemberList += OnTimGetGroupMemberList;
            //TIM 的Call失败通知
            TimEventHelper.TimCallFailed += OnTimCallFailed;
            // Each subscription added here needs a matching removal in UnRegisterTimEvent.
            // Otherwise the static event keeps this instance and its browser reachable and keeps
            // pushing to the page.
            TimEventHelper.TIMMsgListDelete += OnTimDeleteMsg;
            TimEventHelper.TimGroupTipEventNotice += OnTimGroupTipEventNotice;
            TimEventHelper.TIMConvPinConversation += OnTIMConvPinConversation;
            TimEventHelper.TIMMsgSetC2CReceiveMessageOpt += OnTIMMsgSetC2CReceiveMessageOpt;
            TimEventHelper.TIMMsgSetGroupReceiveMessageOpt += OnTIMMsgSetGroupReceiveMessageOpt;
            TimEventHelper.TIMConvCleanConversationUnreadMessageCount += OnTIMConvCleanConversationUnreadMessageCount;
            TimEventHelper.TimGroupInviteUserToGroup += OnTimGroupInviteUserToGroup;
            TimEventHelper.TimGroupDeleteUserToGroup += OnTimGroupDeleteUserToGroup;
            TimEventHelper.TimGetJoinedGroupList += OnTimGetJoinedGroupList;
            TimEventHelper.TIMMsgReportReaded += OnTIMMsgReportReaded;
        }

        /// <summary>
        /// 反注册TIM事件方法
        /// </summary>
        public void UnRegisterTimEvent()
        {
            //会话事件监听
            TimEventHelper.TimNewConvNotify -= OnTimNewConvNotify;
            //会话创建事件
            TimEventHelper.TimConvCreateCallBack -= OnTimConvCreateCallBack;
            //会话列表监听
            TimEventHelper.TimLocalConvList -= OnTimLocalConvList;
            //删除会话
            TimEventHelper.TimDeleteConvCallback -= OnTimDeletConvCallback;
            //TIM 发送消息后结果通知
            TimEventHelper.TimSendMsg -= OnTimSendMsg;
            //TIM 获取会话历史消息
            TimEventHelper.TimMsgGetMsgList -= OnTimMsgGetMsgList;
            //TIM  收到新消息
            TimEventHelper.TimRecvNewMsg -= OnTimRecvNewMsg;
            //TIM  登录结果通知
            TimEventHelper.TimLoginCallback -= OnTimLoginCallback;
            //TIM  网络状态发生改变回调
            TimEventHelper.TimNetworkStatusChanged -= OnTimNetworkStatusChanged;
            //监听TIM被踢下线做处理
            TimEventHelper.TimKickedOfflineNotifyEvent -= OnTimKickedOfflineNotifyEvent;
            //TIM 本地监听消息用户签名失效
            TimEventHelper.TIMUserSigExpiredCallbackEvent -= OnTIMUserSigExpiredCallbackEvent;
            //TIM 获取用户资料列表信息（核心代码）
            TimEventHelper.TimGetUserProfileList -= OnTimGetUserProfileList;
            //创建群聊 Call 到 JS
            TimEventHelper.TimCreateGroupCallback -= OnTimCreateGroupCallback;
            //TIM获取群基础资料列表（核心代码）
            TimEventHelper.TimGetGroupInfoList -= OnTimGetGroupInfoList;
            //TIM 退出群组回调
            TimEventHelper.TimQuitGroupCallback -= OnTimQuitGroupCallback;
            //TIM 设置单个群基础资料回调通知
            TimEventHelper.TimSetGroupAttribute -= OnTimSetGroupAttribute;
            //TIM获取群成员资料通知	（核心代码）
            TimEventHelper.TimGetGroupMemberList -= OnTimGetGroupMemberList;
            //TIM 的Call失败通知
            TimEventHelper.TimCallFailed -= OnTimCallFailed;
            // The removals mirror the registration list one for one, including the second event
            // that feeds OnTimSetGroupAttribute.
            TimEventHelper.GroupModifyGroupInfo -= OnTimSetGroupAttribute;
            TimEventHelper.TIMMsgListDelete -= OnTimDeleteMsg;
            TimEventHelper.TimGroupTipEventNotice -= OnTimGroupTipEventNotice;
            TimEventHelper.TIMConvPinConversation -= OnTIMConvPinConversation;
            TimEventHelper.TIMMsgSetC2CReceiveMessageOpt -= OnTIMMsgSetC2CReceiveMessageOpt;
            TimEventHelper.TIMMsgSetGroupReceiveMessageOpt -= OnTIMMsgSetGroupReceiveMessageOpt;
            TimEventHelper.TIMConvCleanConversationUnreadMessageCount -= OnTIMConvCleanConversationUnreadMessageCount;
            TimEventHelper.TimGroupInviteUserToGroup -= OnTimGroupInviteUserToGroup;
            TimEventHelper.TimGroupDeleteUserToGroup -= OnTimGroupDeleteUserToGroup;
            TimEventHelper.TimGetJoinedGroupList -= OnTimGetJoinedGroupList;
            TimEventHelper.TIMMsgReportReaded -= OnTIMMsgReportReaded;
        }

        /// <summary>
        /// Builds the envelope for a reply by copying the pending command's sn and command name, so
        /// the page can pair the response with the request it sent. Only Data is filled inside
        /// args.
        /// </summary>
        private BridgeProtocol<T> CreateBridegeProtocolData<T>(TimAsyncCommand command, T data) where T : new()
        {
            return new BridgeProtocol<T>
            {
                sn = command.Sn,
                command = command.Command,
                args = new BridgeProtocolArgs<BaseConfig, T>
                {
                    Data = data
                } 
            };
        }
        /// <summary>
        /// Overload for pushes that answer no request. It generates a new sn as a GUID in the "n"
        /// format: 32 hex digits with no hyphens.
        /// </summary>
        private BridgeProtocol<T> CreateBridegeProtocolData<T>(string command, T data) where T : new()
        {
            return new BridgeProtocol<T>
            {
                sn = Guid.NewGuid().ToString("n"),
                command = command,
                args = new BridgeProtocolArgs<BaseConfig, T>
                {
                    Data = data
                }
            };
        }
        /// <summary>
        /// Puts the payload at ServiceResult.InnerData; Flag and Message are not set here.
        /// OnTimCallFailed sets them afterwards for errors.
        /// </summary>
        private ApiResult<T> CreateApiResult<T>(T data)
        {
            return new ApiResult<T>() { ServiceResult = new WebApiResult<T>() { InnerData = data } };
        }
        /// <summary>
        /// Wraps a payload in a dictionary with the single key "list". The list handlers use it so
        /// the page receives InnerData.list.
        /// </summary>
        private Dictionary<string, T> CreateListObject<T>(T data)
        {
            return new Dictionary<string, T>() { { "list", data } };
        }
        /// <summary>
        /// Replaces one exact, case-sensitive SDK error text with a Chinese user-facing message.
        /// Any other text, including null, is returned unchanged.
        /// </summary>
        private string FormatErrorMessage(string message)
        {
            if (message == "you have been forbidden to speak")
            {
                return "您被管理员禁止发言！";
            }
            return message;
        }
        /// <summary>
        /// Logs the whole batch as JSON, then handles each message on its own, with a new GUID sn
        /// per push. Group conversations use recivedGroupTextMessage and every other conversation
        /// type uses recivedC2CTextMessage.
        /// </summary>
        private void OnTimRecvNewMsg(int commandId, List<LCTXIMMessageModel> messInfo)
        {
            _logger.Info("=========IM收到消息=========");
            _logger.Info(Newtonsoft.Json.JsonConvert.SerializeObject(messInfo));
            foreach (var m in messInfo)
            {
                // Messages flagged as the current user's own are skipped entirely, which also
                // skips the livelink check below. Results of sending come through OnTimSendMsg
                // instead.
                if (!m.isSelf)
                {
                    var str = m.Message_Conv_Type == TIMConvType.kTIMConv_Group ? "recivedGroupTextMessage" : "recivedC2CTextMessage";

                    var testData = CreateBridegeProtocolData<LCTXIMMessageModel>(str, m);

                    //判断字典是图片类型还是文本类型
                    if (m.elemType != 2)
                    {
                        // Reached only when elemType is not 2; messages with elemType 2 are never
                        // pushed to the page. The custom-element check that follows still runs for
                        // them.
                        _browser.AppCallWebV2(testData);
                    }
                    if (m.customElem != null)
                    {
                        var custom = m.customElem;
                        // A custom element whose desc contains "livelink" (case-sensitive) is
                        // raised through TIMReceiveLiveLink with its data and the message's
                        // uniqueId. This happens whether or not the message was pushed to the
                        // page.
                        if (!string.IsNullOrEmpty(custom.desc) && custom.desc.Contains("livelink"))
                        {
                            TimEventHelper.TIMReceiveLiveLink?.Invoke(custom.data, m.uniqueId);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Login counts as successful only when desc is exactly "success". The kicked-off flag is
        /// cleared on every login result, successful or not.
        /// </summary>
        private void OnTimLoginCallback(TimResultModel obj)
        {
            AppBaseConfig.Instance.TimLoginSuccess = obj.desc == "success";
            AppBaseConfig.Instance.TimKickedOff = false;
        }
        /// <summary>
        /// Network status changes are only logged; nothing is sent to the page and no flags change.
        /// </summary>
        private void OnTimNetworkStatusChanged(TIMNetworkStatus obj)
        {
            _logger.Info("OnTimNetworkStatusChanged");
        }
        /// <summary>
        /// An expired signature only clears the login flag. TimKickedOff is left as it is and the
        /// page is not notified.
        /// </summary>
        public void OnTIMUserSigExpiredCallbackEvent()
        {
            AppBaseConfig.Instance.TimLoginSuccess = false;
        }
        /// <summary>
        /// Conversation changes are pushed with the same command name as a reply to a list request.
        /// Clearing sn marks the push as unsolicited, and the TIMConvEvent kind is not passed on.
        /// </summary>
        private void OnTimNewConvNotify(TIMConvEvent timConvEvent, List<LCTXIMConversationModel> list)
        {
            var model = CreateBridegeProtocolData<List<LCTXIMConversationModel>>("getConversationList", list);
            model.sn = "";
            _browser.AppCallWebV2(model);
        }
        /// <summary>
        /// Conversation creation is only logged; the page is not told.
        /// </summary>
        private void OnTimConvCreateCallBack(LCTXIMConversationModel convInfo)
        {
            _logger.Info(convInfo.lastMessage);
        }
        /// <summary>
        /// Sets out the lookup pattern shared by every reply handler below. For example, page 7
        /// stores command 42, and both page 7's and page 9's handlers receive the event for 42.
        /// Page 9 sees FromJsId 7, not 9, and returns. Page 7 removes entry 42 and replies with the
        /// stored sn. An unknown id makes every subscribed instance reply using its own default
        /// command.
        /// </summary>
        private void OnTimLocalConvList(List<LCTXIMConversationModel> list, int commandId)
        {
            var command = new TimAsyncCommand(fromJsId) { Command = "getConversationList" };

            if (CommonService.TimCommands.ContainsKey(commandId))
            {
                CommonService.TimCommands.TryGetValue(commandId, out command);
                if (command.FromJsId != fromJsId)
                {
                    return;
                }
                CommonService.RemoveTimCommand(commandId);
            }
            // sn is emptied even when a stored command matched, so list replies look like the
            // OnTimNewConvNotify pushes. This changes the stored command object after it has been
            // removed from the dictionary.
            command.Sn = "";
            var model = CreateBridegeProtocolData<List<LCTXIMConversationModel>>(command, list);

            _browser.AppCallWebV2(model);
        }
        /// <summary>
        /// Success carries only Flag = true with no data. The ApiResult is sent directly as Data,
        /// not wrapped through CreateApiResult.
        /// </summary>
        private void OnTimDeletConvCallback(int commandId)
        {
            var command = new TimAsyncCommand(fromJsId) { Command = "deleteConversation" };

            if (CommonService.TimCommands.ContainsKey(commandId))
            {
                CommonService.TimCommands.TryGetValue(commandId, out command);
                if (command.FromJsId != fromJsId)
                {
                    return;
                }
                CommonService.RemoveTimCommand(commandId);
            }
            var result = new ApiResult<List<ConvInfo>> { Flag = true };
            var responseBridegeProtocol = CreateBridegeProtocolData<ApiResult<List<ConvInfo>>>(command, result);

            _browser.AppCallWebV2(responseBridegeProtocol);
        }
        /// <summary>
        /// Makes one bridge call per message, and all of them reuse the same sn. An empty list
        /// sends nothing. Without a stored command, the default name is sendC2CTextMessage even for
        /// group messages.
        /// </summary>
        private void OnTimSendMsg(TimResultModel timResult, List<LCTXIMMessageModel> message)
        {
            var command = new TimAsyncCommand(fromJsId) { Command = "sendC2CTextMessage" };

            if (CommonService.TimCommands.ContainsKey(timResult.commandId))
            {
                CommonService.TimCommands.TryGetValue(timResult.commandId, out command);
                if (command.FromJsId != fromJsId)
                {
                    return;
                }
                CommonService.RemoveTimCommand(timResult.commandId);
            }
            foreach (var item in message)
            {
                var result = CreateApiResult(item);
                var model = CreateBridegeProtocolData<ApiResult<LCTXIMMessageModel>>(command, result);

                _browser.AppCallWebV2(model);
            }
        }
        private void OnTimMsgGetMsgList(TimResultModel timResult, List<LCTXIMMessageModel> messInfo)
        {
            var command = new TimAsyncCommand(fromJsId) { Command = "getC2CHistoryMessageList" };
            // The default name depends on the first message: a group conversation gives
            // getGroupHistoryMessageList, and an empty list or any other type gives the C2C name.
            // A stored command found below replaces this choice.
            if (messInfo.Count > 0 && messInfo[0].Message_Conv_Type == TIMConvType.kTIMConv_Group)
            {
                command.Command = "getGroupHistoryMessageList";
            }

            if (CommonService.TimCommands.ContainsKey(timResult.commandId))
            {
                CommonService.TimCommands.TryGetValue(timResult.commandId, out command);
                if (command.FromJsId != fromJsId)
                {
                    return;
                }
                CommonService.RemoveTimCommand(timResult.commandId);
            }
            // The page receives ServiceResult.InnerData = { "list": messages }; an empty history
            // still yields an empty list.
            var list = CreateListObject(messInfo);
            var result = CreateApiResult(list);
            var model = CreateBridegeProtocolData<ApiResult<Dictionary<string, List<LCTXIMMessageModel>>>>(command, result);

            _browser.AppCallWebV2(model);
        }
        /// <summary>
        /// Sets kicked-off and clears login before raising the app-wide TimKickedOffline event. A
        /// later login result clears kicked-off again.
        /// </summary>
        private void OnTimKickedOfflineNotifyEvent()
        {
            AppBaseConfig.Instance.TimKickedOff = true;
            AppBaseConfig.Instance.TimLoginSuccess = false;
            EventHelper.TimKickedOffline?.Invoke();
        }
        private void OnTimGetUserProfileList(int commandId, List<LCTXIMUserInfoModel> userProfiles)
        {
            var command = new TimAsyncCommand(fromJsId) { Command = "getUsersInfo" };

            if (CommonService.TimCommands.ContainsKey(commandId))
            {
                CommonService.TimCommands.TryGetValue(commandId, out command);
                if (command.FromJsId != fromJsId)
                {
                    return;
                }
                CommonService.RemoveTimCommand(commandId);
            }
            // Builds the same { "list": … } shape as CreateListObject, inline.
            var data = new Dictionary<string, List<LCTXIMUserInfoModel>>() { { "list", userProfiles } };
            var result = CreateApiResult(data);
            var model = CreateBridegeProtocolData<ApiResult<Dictionary<string, List<LCTXIMUserInfoModel>>>>(command, result);
            _browser.AppCallWebV2(model);
        }
        /// <summary>
        /// Only the new group id from the SDK result is forwarded. The code and desc in timResult
        /// are not included in the reply.
        /// </summary>
        private void OnTimCreateGroupCallback(TimResultModel timResult, TimCreateGroupResult message)
        {
            var command = new TimAsyncCommand(fromJsId) { Command = "createGroupWithMemberList" };

            if (CommonService.TimCommands.ContainsKey(timResult.commandId))
            {
                CommonService.TimCommands.TryGetValue(timResult.commandId, out command);
                if (command.FromJsId != fromJsId)
                {
                    return;
                }
                CommonService.RemoveTimCommand(timResult.commandId);
            }
            var result = new ApiResult<CreateGroupResult>
            {
                ServiceResult = new WebApiResult<CreateGroupResult>
                {
                    InnerData = new CreateGroupResult
                    {
                        groupId = message.create_group_result_groupid
                    }
                }
            };
            var model = CreateBridegeProtocolData<ApiResult<CreateGroupResult>>(command, result);

            _browser.AppCallWebV2(model);
        }
        /// <summary>
        /// Same lookup pattern, then the group info results go out under "list" as getGroupsInfo.
        /// </summary>
        private void OnTimGetGroupInfoList(List<LCTXIMGroupInfoResultModel> models, int commandId)
        {
            var command = new TimAsyncCommand(fromJsId) { Command = "getGroupsInfo" };

            if (CommonService.TimCommands.ContainsKey(commandId))
            {
                CommonService.TimCommands.TryGetValue(commandId, out command);
                if (command.FromJsId != fromJsId)
                {
                    return;
                }
                CommonService.RemoveTimCommand(commandId);
            }
            var list = CreateListObject(models);
            var result = CreateApiResult(list);
            var model = CreateBridegeProtocolData<ApiResult<Dictionary<string, List<LCTXIMGroupInfoResultModel>>>>(command, result);

            _browser.AppCallWebV2(model);
        }
        /// <summary>
        /// Joined groups go out under "list" with the default command getJoinedGroupList.
        /// </summary>
        private void OnTimGetJoinedGroupList(List<LCTXIMGroupInfoModel> models, int commandId)
        {
            var command = new TimAsyncCommand(fromJsId) { Command = "getJoinedGroupList" };

            if (CommonService.TimCommands.ContainsKey(commandId))
            {
                CommonService.TimCommands.TryGetValue(commandId, out command);
                if (command.FromJsId != fromJsId)
                {
                    return;
                }
                CommonService.RemoveTimCommand(commandId);
            }
            var list = CreateListObject(models);
            var result = CreateApiResult(list);
            var model = CreateBridegeProtocolData<ApiResult<Dictionary<string, List<LCTXIMGroupInfoModel>>>>(command, result);

            _browser.AppCallWebV2(model);
        }
        /// <summary>
        /// The reply is wrapped twice: Data is an ApiResult whose InnerData is a second ApiResult
        /// with Flag = true. This differs from deleteConversation, which sends the flagged result
        /// directly.
        /// </summary>
        private void OnTimQuitGroupCallback(int commandId)
        {
            var result = new ApiResult<List<ConvInfo>> { Flag = true };
            var command = new TimAsyncCommand(fromJsId) { Command = "quitGroup" };

            if (CommonService.TimCommands.ContainsKey(commandId))
            {
                CommonService.TimCommands.TryGetValue(commandId, out command);
                if (command.FromJsId != fromJsId)
                {
                    return;
                }
                CommonService.RemoveTimCommand(commandId);
            }
            var data = CreateApiResult(result);
            var model = CreateBridegeProtocolData<ApiResult<ApiResult<List<ConvInfo>>>>(command, data);
            _browser.AppCallWebV2(model);
        }
        /// <summary>
        /// Serves both the set-attribute and the modify-info events. The model is sent under the
        /// key "groupResult", not "list".
        /// </summary>
        private void OnTimSetGroupAttribute(LCTXIMGroupInfoModel model, int commandId)
        {
            var command = new TimAsyncCommand(fromJsId) { Command = "setGroupInfo" };

            if (CommonService.TimCommands.ContainsKey(commandId))
            {
                CommonService.TimCommands.TryGetValue(commandId, out command);
                if (command.FromJsId != fromJsId)
                {
                    return;
                }
                CommonService.RemoveTimCommand(commandId);
            }
            var data = new Dictionary<string, LCTXIMGroupInfoModel>() { { "groupResult", model } };
            var result = CreateApiResult(data);
            var response = CreateBridegeProtocolData<ApiResult<Dictionary<string, LCTXIMGroupInfoModel>>>(command, result);

            _browser.AppCallWebV2(response);
        }
        /// <summary>
        /// The SDK's member list model is passed through as InnerData unchanged.
        /// </summary>
        private void OnTimGetGroupMemberList(LCTXIMGroupMemberListModel model, int commandId)
        {
            var command = new TimAsyncCommand(fromJsId) { Command = "getGroupMemberList" };

            if (CommonService.TimCommands.ContainsKey(commandId))
            {
                CommonService.TimCommands.TryGetValue(commandId, out command);
                if (command.FromJsId != fromJsId)
                {
                    return;
                }
                CommonService.RemoveTimCommand(commandId);
            }
            var result = CreateApiResult(model);
            var response = CreateBridegeProtocolData<ApiResult<LCTXIMGroupMemberListModel>>(command, result);

            _browser.AppCallWebV2(response);
        }
        /// <summary>
        /// The SDK's invite result model is echoed as InnerData; its fields are not inspected.
        /// </summary>
        private void OnTimGroupInviteUserToGroup(LCTXIMGroupInviteUserModel model, int commandId)
        {
            var command = new TimAsyncCommand(fromJsId) { Command = "inviteUserToGroup" };

            if (CommonService.TimCommands.ContainsKey(commandId))
            {
                CommonService.TimCommands.TryGetValue(commandId, out command);
                if (command.FromJsId != fromJsId)
                {
                    return;
                }
                CommonService.RemoveTimCommand(commandId);
            }
            ApiResult<LCTXIMGroupInviteUserModel> result = CreateApiResult(model);
            BridgeProtocol<ApiResult<LCTXIMGroupInviteUserModel>> response = CreateBridegeProtocolData(command, result);

            _browser.AppCallWebV2(response);
        }
        /// <summary>
        /// The SDK's removal result is echoed unchanged, with the default command kickGroupMember.
        /// </summary>
        private void OnTimGroupDeleteUserToGroup(LCTXIMGroupDeleteUserModel model, int commandId)
        {
            var command = new TimAsyncCommand(fromJsId) { Command = "kickGroupMember" };

            if (CommonService.TimCommands.ContainsKey(commandId))
            {
                CommonService.TimCommands.TryGetValue(commandId, out command);
                if (command.FromJsId != fromJsId)
                {
                    return;
                }
                CommonService.RemoveTimCommand(commandId);
            }
            ApiResult<LCTXIMGroupDeleteUserModel> result = CreateApiResult(model);
            BridgeProtocol<ApiResult<LCTXIMGroupDeleteUserModel>> response = CreateBridegeProtocolData(command, result);

            _browser.AppCallWebV2(response);
        }
        /// <summary>
        /// The default command gets no Command name, so a failure with no stored command goes out
        /// with whatever name TimAsyncCommand starts with. The code becomes a string in code, and
        /// the formatted desc in name.
        /// </summary>
        private void OnTimCallFailed(TimResultModel obj)
        {
            var command = new TimAsyncCommand(fromJsId);

            if (CommonService.TimCommands.ContainsKey(obj.commandId))
            {
                CommonService.TimCommands.TryGetValue(obj.commandId, out command);
                if (command.FromJsId != fromJsId)
                {
                    return;
                }
                CommonService.RemoveTimCommand(obj.commandId);
            }
            var model = new KeyValuePairViewModel { code = obj.code.ToString(), name = FormatErrorMessage(obj.desc) };
            var result = CreateApiResult(model);
            var response = CreateBridegeProtocolData(command, result);
            // The builders always fill args and Data, so this block runs on each call. It turns
            // the envelope into an error reply. For example, desc "you have been forbidden to
            // speak" puts the Chinese text in both name and Message, with Flag false.
            if (response.args != null && response.args.Data != null)
            {
                response.args.Data.Flag = false;
                response.args.Data.Message = FormatErrorMessage(obj.desc);
            }
            _browser.AppCallWebV2(response);
        }
        /// <summary>
        /// The string passed with the deletion result is ignored; success is acknowledged with an
        /// empty object.
        /// </summary>
        private void OnTimDeleteMsg(TimResultModel obj, string messInfo)
        {
            var command = new TimAsyncCommand(fromJsId) { Command = "deleteMessages" };

            if (CommonService.TimCommands.ContainsKey(obj.commandId))
            {
                CommonService.TimCommands.TryGetValue(obj.commandId, out command);
                if (command.FromJsId != fromJsId)
                {
                    return;
                }
                CommonService.RemoveTimCommand(obj.commandId);
            }
            var result = CreateApiResult(new object());
            var response = CreateBridegeProtocolData(command, result);
            _browser.AppCallWebV2(response);
        }
        /// <summary>
        /// Pinning is acknowledged with an empty object once the usual command lookup passes.
        /// </summary>
        private void OnTIMConvPinConversation(TimResultModel obj)
        {
            var command = new TimAsyncCommand(fromJsId) { Command = "pinConversation" };

            if (CommonService.TimCommands.ContainsKey(obj.commandId))
            {
                CommonService.TimCommands.TryGetValue(obj.commandId, out command);
                if (command.FromJsId != fromJsId)
                {
                    return;
                }
                CommonService.RemoveTimCommand(obj.commandId);
            }
            var result = CreateApiResult(new object());
            var response = CreateBridegeProtocolData(command, result);
            _browser.AppCallWebV2(response);
        }
        /// <summary>
        /// Acknowledges a C2C receive-option change with an empty object; no details from the SDK
        /// result are sent.
        /// </summary>
        private void OnTIMMsgSetC2CReceiveMessageOpt(TimResultModel obj)
        {
            var command = new TimAsyncCommand(fromJsId) { Command = "setC2CReceiveMessageOpt" };

            if (CommonService.TimCommands.ContainsKey(obj.commandId))
            {
                CommonService.TimCommands.TryGetValue(obj.commandId, out command);
                if (command.FromJsId != fromJsId)
                {
                    return;
                }
                CommonService.RemoveTimCommand(obj.commandId);
            }
            var result = CreateApiResult(new object());
            var response = CreateBridegeProtocolData(command, result);
            _browser.AppCallWebV2(response);
        }
        /// <summary>
        /// Acknowledges a group receive-option change with an empty object, using the same lookup
        /// pattern.
        /// </summary>
        private void OnTIMMsgSetGroupReceiveMessageOpt(TimResultModel obj)
        {
            var command = new TimAsyncCommand(fromJsId) { Command = "setGroupReceiveMessageOpt" };

            if (CommonService.TimCommands.ContainsKey(obj.commandId))
            {
                CommonService.TimCommands.TryGetValue(obj.commandId, out command);
                if (command.FromJsId != fromJsId)
                {
                    return;
                }
                CommonService.RemoveTimCommand(obj.commandId);
            }
            var result = CreateApiResult(new object());
            var response = CreateBridegeProtocolData(command, result);
            _browser.AppCallWebV2(response);
        }
        /// <summary>
        /// Acknowledges the unread-count reset with an empty object under the
        /// cleanConversationUnreadMessageCount name.
        /// </summary>
        private void OnTIMConvCleanConversationUnreadMessageCount(TimResultModel obj)
        {
            var command = new TimAsyncCommand(fromJsId) { Command = "cleanConversationUnreadMessageCount" };

            if (CommonService.TimCommands.ContainsKey(obj.commandId))
            {
                CommonService.TimCommands.TryGetValue(obj.commandId, out command);
                if (command.FromJsId != fromJsId)
                {
                    return;
                }
                CommonService.RemoveTimCommand(obj.commandId);
            }
            var result = CreateApiResult(new object());
            var response = CreateBridegeProtocolData(command, result);
            _browser.AppCallWebV2(response);
        }
        /// <summary>
        /// The read report is answered under the default name markC2CMessageAsRead unless a stored
        /// command supplies another.
        /// </summary>
        private void OnTIMMsgReportReaded(TimResultModel obj)
        {
            var command = new TimAsyncCommand(fromJsId) { Command = "markC2CMessageAsRead" };

            if (CommonService.TimCommands.ContainsKey(obj.commandId))
            {
                CommonService.TimCommands.TryGetValue(obj.commandId, out command);
                if (command.FromJsId != fromJsId)
                {
                    return;
                }
                CommonService.RemoveTimCommand(obj.commandId);
            }
            var result = CreateApiResult(new object());
            var response = CreateBridegeProtocolData(command, result);
            _browser.AppCallWebV2(response);
        }
        /// <summary>
        /// Group tips have no command lookup, so every subscribed instance pushes them. Each push
        /// gets a fresh GUID sn, and the raw tips model is sent as Data without an ApiResult
        /// wrapper.
        /// </summary>
        private void OnTimGroupTipEventNotice(LCTXIMGroupTipsModel model)
        {
            var command = "cmdEnterLeaveRoom";
            var response = CreateBridegeProtocolData(command, model);
            _browser.AppCallWebV2(response);

        }
    }
}
