/*
 * Wraps the native IM SDK reached through NativeTIm as one shared service: public methods turn
 * their arguments into JSON strings or UTF-8 buffers, call the matching native function and return
 * its immediate status, mostly as a DoTIMResult. Results come back later through native callbacks,
 * which turn the code and JSON payload into models and pass them to tIMEventCallback. A request is
 * matched to its reply by the TimAsyncCommand Id sent as user_data, or by a GCHandle or an
 * unmanaged string when the reply needs more context. InitTImSdk must succeed first, because it
 * fills the NativeTIm delegate fields and registers the listeners. Many requests share the single
 * tIMCommCallbackDelegate field and reassign it on each call.
 */
using Galvivel.Windows.Common;
using Galvivel.Windows.TIMSdk.TIMEntity;
using Galvivel.Windows.TIMSdk.TIMEnum;
using Galvivel.Windows.TIMSdk.GalvivelModels;
using Galvivel.Windows.TIMSdk.TimRepository;
using Galvivel.Windows.TIMSdk.Util;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Galvivel.Windows.TIMSdk.TIMEntity.Message;
using Galvivel.Windows.TIMSdk.TIMEntity.Message.Elem;
using Galvivel.Windows.TIMSdk.TIMEntity.Friend;
using Galvivel.Windows.TIMSdk.TimRepository.Impl;
using Galvivel.Windows.TIMSdk.TIMEntity.Group;
using Galvivel.Windows.TIMSdk.TIMEntity.UserProfile;
using static Galvivel.Windows.TIMSdk.NativeTIm;
using NLog;

namespace Galvivel.Windows.TIMSdk
{
    /// <summary>
    /// Process-wide service; the constructor is private, so the only instance is the one
    /// GetInstance creates lazily.
    /// </summary>
    public class TImSdkService
    {
        /// <summary>
        /// NLog logger; in the shown code it is written to only once, when the clean-unread-count
        /// callback finishes.
        /// </summary>
        private static readonly NLog.ILogger logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Lazily created singleton; stays null until GetInstance is first read and is never reset
        /// afterwards.
        /// </summary>
        private static TImSdkService mInstance;
        /// <summary>
        /// Lock object that guards the one-time creation of mInstance.
        /// </summary>
        private static readonly object lockobj = new object();
        /// <summary>
        /// Holds sdkInfo, sdkConfig and tIMSetConfig; InitTImSdk and SetTImConfig serialize parts
        /// of it into the native calls.
        /// </summary>
        private TIMSetting.ConfigSetting configSetting { get; set; }
        /// <summary>
        /// Receives every forwarded result and event; each handler calls it through ?., so setting
        /// it to null silently drops all notifications instead of throwing.
        /// </summary>
        public ITimEventCallback tIMEventCallback { get; set; }
        /// <summary>
        /// Double-checked locking: after creation, reads take the fast path and never lock; only
        /// the first concurrent callers contend for lockobj.
        /// </summary>
        public static TImSdkService GetInstance
        {
            get
            {
                if (mInstance == null)
                {
                    lock (lockobj)
                    {
                        // Second check inside the lock, so two threads that both saw null on the
                        // outer check still create only one instance.
                        if (mInstance == null)
                        {
                            mInstance = new TImSdkService();
                        }
                    }
                }
                return mInstance;
            }
        }

        /// <summary>
        /// Starts with a fresh config and an IMGalvivelService as the default event sink, which
        /// callers may replace through the public setter.
        /// </summary>
        private TImSdkService()
        {
            configSetting = new TIMSetting.ConfigSetting();
            tIMEventCallback = new IMGalvivelService();
        }

        /// <summary>
        /// 初始化SDK
        /// </summary>
        /// <param name="appId"></param>
        /// <returns></returns>
        public DoTIMResult InitTImSdk(uint appId)
        {
            // Stores the app id in sdkInfo; TIMInit below also receives appId directly as its
            // first argument.
            configSetting.sdkInfo.sdkAppID = (uint)appId;
            // The global config is pushed before TIMInit; a nonzero code from that call returns at
            // once and skips initialisation entirely.
            DoTIMResult result = SetTImConfig();
            if (result.Code == 0)
            {
                // sdkConfig is sent to TIMInit as a null-terminated UTF-8 buffer in unmanaged
                // memory rather than as a managed string.
                string configStr = JsonConvert.SerializeObject(configSetting.sdkConfig);
                byte[] configBytes = System.Text.Encoding.UTF8.GetBytes(configStr);
                // One extra byte is allocated for the terminator; for example a 2-byte JSON "{}"
                // gets a 3-byte block, and offset 2 is set to zero.
                IntPtr unManagedPointer = Marshal.AllocHGlobal(configBytes.Length + 1);
                Marshal.Copy(configBytes, 0, unManagedPointer, configBytes.Length);
                Marshal.WriteByte(unManagedPointer, configBytes.Length, 0);
                int callback = NativeTIm.TIMInit(appId, unManagedPointer);
                // The buffer is released as soon as TIMInit returns, so it is valid only while
                // that call runs.
                Marshal.FreeHGlobal(unManagedPointer);
                // Delegates and listeners are set up only after a successful init;
                // InitCallbackDelegate must run before AddListenerCallback because the listeners
                // pass the delegate fields it fills.
                if (callback == 0)
                {
                    InitCallbackDelegate();
                    AddListenerCallback();
                }
                // The native return code is mapped to a DoTIMResult whose message is the
                // description of the matching TIMResult value.
                return GetTIMResult<TIMResult>(callback);
            }
            return result;
        }

        /// <summary>
        /// 反初始化SDK
        /// </summary>
        /// <returns></returns>
        public DoTIMResult UnInitTImSdk()
        {
            // Only calls the native uninit and maps its code; the delegate fields in NativeTIm and
            // the tIMEventCallback sink stay as they were.
            return GetTIMResult<TIMResult>(NativeTIm.TIMUninit());
        }

        /// <summary>
        /// 获取SDK版本
        /// </summary>
        /// <returns></returns>
        public string GetTIMGetSDKVersion()
        {
            // The version pointer returned by the native SDK is decoded as an ANSI string through
            // PtrToString.
            return PtrToString(NativeTIm.TIMGetSDKVersion());
        }

        /// <summary>
        /// 错误码处理
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="code"></param>
        /// <returns></returns>
        public static DoTIMResult GetTIMResult<T>(int code)
        {
            return new DoTIMResult(code, EnumExtension.GetEnumDescription<T>(code));
        }

        /// <summary>
        /// 错误码处理
        /// </summary>
        /// <param name="code"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public static DoTIMResult GetTIMResult(int code, string message)
        {
            return new DoTIMResult(code, message);
        }

        /// <summary>
        /// Logs status, code and desc to the console, but only the status value is passed on to the
        /// event sink.
        /// </summary>
        private void OnIMNetworkStatusListenerCallbackEvent(TIMNetworkStatus status, int code, string desc, IntPtr user_data)
        {
            Console.WriteLine($"TIMNetworkStatus:{status}code:{code};desc:{desc}");
            tIMEventCallback?.OnNetworkStatusChanged(status);
        }

        /// <summary>
        /// Traces the kick-off event and notifies the sink; no payload is passed on.
        /// </summary>
        private void OnTIMKickedOfflineCallbackEvent(IntPtr user_data)
        {
            Trace.WriteLine("被踢下线");
            tIMEventCallback?.OnTIMKickedOfflineNotifyEvent();
        }


        /// <summary>
        /// Passes IntPtr.Zero as user_data, so OnIMConvCreateCallBack always reports commandId 0;
        /// unlike most requests it returns the raw native int.
        /// </summary>
        public int IMConvCreate(string conv_id, TIMConvType conv_type)
        {
            NativeTIm.tIMCommCallbackDelegate = OnIMConvCreateCallBack;
            return NativeTIm.TIMConvCreate(conv_id, conv_type, NativeTIm.tIMCommCallbackDelegate, IntPtr.Zero);
        }


        /// <summary>
        /// On success the conversation JSON is forwarded only when it is non-empty; a success with
        /// an empty payload produces no notification at all, while any failure code goes to
        /// OnTimCallFailed.
        /// </summary>
        private void OnIMConvCreateCallBack(uint code, string desc, string json_params, IntPtr user_data)
        {
            int commandId = (int)user_data;
            TimResultModel result = CreateTimResult(code, desc, commandId);
            if (code == (uint) TIMResult.ERR_SUCC)
            {
                if (!string.IsNullOrEmpty(json_params))
                {
                    var convInfo = json_params.StringToObject<ConvInfo>();
                    tIMEventCallback?.OnIMConvCreateCallBack(result, convInfo);
                    Console.WriteLine("OnIMConvCreateCallBack:code:" + code.ToString() + ";desc:" + desc + ";json_params=" + json_params);
                }
            }
            else
            {
                tIMEventCallback?.OnTimCallFailed(result);
            }
        }

        /// <summary>
        /// Conversation-event listener handler; it is registered with IntPtr.Zero user_data, and
        /// only a non-empty list is forwarded, so "[]" and null pointers are dropped.
        /// </summary>
        public void OnTIMConvCreateCallBackEvent(TIMConvEvent tIMConvEvent, IntPtr jsonConvArray, IntPtr user_data = default)
        {
            string jsonMsg = MarshalNativeToManaged(jsonConvArray);
            if (!string.IsNullOrEmpty(jsonMsg))
            {
                try
                {
                    List<ConvInfo> convInfo = JsonConvert.DeserializeObject<List<ConvInfo>>(jsonMsg);
                    if (convInfo != null && convInfo.Count > 0)
                    {
                        tIMEventCallback?.OnNewConvNotify(tIMConvEvent, convInfo);
                    }
                }
                catch (Exception ex)
                {
                    // Malformed JSON is only written to the console; the event sink hears nothing
                    // in that case.
                    Console.WriteLine("OnTIMConvCreateCallBackEvent:" + ex.Message);
                }
            }
        }

        /// <summary>
        /// Uses the dedicated onTIMConvGetLocalConvListCallBackDelegate set in InitCallbackDelegate
        /// rather than the shared common field; cmd.Id travels as user_data, for example Id 42
        /// becomes IntPtr 42 and is read back as 42.
        /// </summary>
        public DoTIMResult TIMConvGetLocalConvList(TimAsyncCommand cmd)
        {
            IntPtr user_data = new IntPtr(cmd.Id);
            return GetTIMResult<TIMResult>(NativeTIm.TIMConvGetConvList(NativeTIm.onTIMConvGetLocalConvListCallBackDelegate, user_data));
        }

        /// <summary>
        /// On success an empty payload is ignored, but "[]" deserializes to an empty list and is
        /// still forwarded, unlike the conversation-event handler, which requires at least one
        /// item.
        /// </summary>
        private void OnTIMConvGetLocalConvListCallBack(uint code, string desc, IntPtr jsonParams, IntPtr user_data = default)
        {
            int commandId = (int)user_data;
            if (code == (uint) TIMResult.ERR_SUCC)
            {
                string jsonMsg = MarshalNativeToManaged(jsonParams);
                if (!string.IsNullOrEmpty(jsonMsg))
                {
                    try
                    {
                        List<ConvInfo> convInfo = JsonConvert.DeserializeObject<List<ConvInfo>>(jsonMsg);
                        if (convInfo != null)
                        {
                            tIMEventCallback?.OnLocalConvList(convInfo, commandId);
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("OnTIMConvCreateCallBackEvent:" + ex.Message);
                    }
                }
            }
            else
            {
                tIMEventCallback?.OnTimCallFailed(code, desc, commandId);
            }
        }

        /// <summary>
        /// 删除对应邮的会话记录
        /// </summary>
        /// <param name="convId">会话Id</param>
        /// <param name="tIMConvType">会话类型</param>
        /// <param name="cmd">命令实体</param>
        /// <returns></returns>
        public DoTIMResult TIMConvDelete(string convId, TIMConvType tIMConvType, TimAsyncCommand cmd)
        {
            IntPtr user_data = new IntPtr(cmd.Id);
            NativeTIm.tIMCommCallbackDelegate = TIMConvDeleteCallbackDelegate;
            return GetTIMResult<TIMResult>(NativeTIm.TIMConvDelete(convId, tIMConvType, NativeTIm.tIMCommCallbackDelegate, user_data));
        }

        /// <summary>
        /// The success path reports only the command id; failures carry the native code and desc
        /// with the same id.
        /// </summary>
        private void TIMConvDeleteCallbackDelegate(uint code, string desc, string json_params, IntPtr user_data)
        {
            int commandId = (int)user_data;
            if (code == (uint)TIMResult.ERR_SUCC)
            {
                tIMEventCallback?.DeletConvCallback(commandId);
            }
            else
            {
                tIMEventCallback?.OnTimCallFailed(code, desc, commandId);
            }
        }


        /// <summary>
        /// isTop is passed straight to the native pin call; the reply is matched back through
        /// cmd.Id in user_data.
        /// </summary>
        public DoTIMResult TIMConvPinConversation(string convId, TIMConvType tIMConvType, bool isTop, TimAsyncCommand cmd)
        {
            IntPtr user_data = new IntPtr(cmd.Id);
            NativeTIm.tIMCommCallbackDelegate = TIMConvPinConversationCallbackDelegate;
            return GetTIMResult<TIMResult>(NativeTIm.TIMConvPinConversation(convId, tIMConvType, isTop, NativeTIm.tIMCommCallbackDelegate, user_data));
        }

        /// <summary>
        /// The result model and the separately passed commandId both come from the same user_data,
        /// so they always agree.
        /// </summary>
        private void TIMConvPinConversationCallbackDelegate(uint code, string desc, string json_params, IntPtr user_data)
        {
            TimResultModel model = CreateTimResult(code, desc, user_data);
            int commandId = (int)user_data;
            if (code == (uint)TIMResult.ERR_SUCC)
            {
                tIMEventCallback?.OnTIMConvPinConversationCallback(model, commandId);
            }
            else
            {
                tIMEventCallback?.OnTimCallFailed(code, desc, commandId);
            }
        }

        /// <summary>
        /// The identifier list is sent as a JSON array string, for example a list of "a" and "b"
        /// becomes ["a","b"].
        /// </summary>
        public DoTIMResult TIMMsgSetC2CReceiveMessageOpt(List<string> identifierList, TIMReceiveMessageOpt opt, TimAsyncCommand cmd)
        {
            IntPtr userData = new IntPtr(cmd.Id);
            string jsonData = identifierList.ToJsonString<List<string>>();
            NativeTIm.tIMCommCallbackDelegate = TIMMsgSetC2CReceiveMessageOptCallbackDelegate;
            return GetTIMResult<TIMResult>(NativeTIm.TIMMsgSetC2CReceiveMessageOpt(jsonData, opt, NativeTIm.tIMCommCallbackDelegate, userData));
        }

        private void TIMMsgSetC2CReceiveMessageOptCallbackDelegate(uint code, string desc, string json_params, IntPtr user_data)
        {
            TimResultModel model = CreateTimResult(code, desc, user_data);
            int commandId = (int)user_data;
            if (code == (uint)TIMResult.ERR_SUCC)
            {
                tIMEventCallback?.OnTIMMsgSetC2CReceiveMessageOptCallback(model, commandId);
            }
            else
            {
                tIMEventCallback?.OnTimCallFailed(code, desc, commandId);
            }
        }

        /// <summary>
        /// Same pattern as the C2C variant, but it takes a single group id string instead of a JSON
        /// array.
        /// </summary>
        public DoTIMResult TIMMsgSetGroupReceiveMessageOpt(string groupId, TIMReceiveMessageOpt opt, TimAsyncCommand cmd)
        {
            IntPtr userData = new IntPtr(cmd.Id);
            NativeTIm.tIMCommCallbackDelegate = TIMMsgSetGroupReceiveMessageOptCallbackDelegate;
            return GetTIMResult<TIMResult>(NativeTIm.TIMMsgSetGroupReceiveMessageOpt(groupId, opt, NativeTIm.tIMCommCallbackDelegate, userData));
        }

        /// <summary>
        /// Forwards a TimResultModel plus the command id on success, or the raw code and desc on
        /// failure.
        /// </summary>
        private void TIMMsgSetGroupReceiveMessageOptCallbackDelegate(uint code, string desc, string json_params, IntPtr user_data)
        {
            TimResultModel model = CreateTimResult(code, desc, user_data);
            int commandId = (int)user_data;
            if (code == (uint)TIMResult.ERR_SUCC)
            {
                tIMEventCallback?.OnTIMMsgSetGroupReceiveMessageOptCallback(model, commandId);
            }
            else
            {
                tIMEventCallback?.OnTimCallFailed(code, desc, commandId);
            }
        }

        /// <summary>
        /// cleanTimestamp and cleanSequence are passed to the native call unchanged, and cmd.Id is
        /// echoed back through user_data.
        /// </summary>
        public DoTIMResult TIMConvCleanConversationUnreadMessageCount(string convId, uint cleanTimestamp, uint cleanSequence,TimAsyncCommand cmd)
        {
            IntPtr user_data = new IntPtr(cmd.Id);
            NativeTIm.tIMCommCallbackDelegate = TIMConvCleanConversationUnreadMessageCountCallbackDelegate;
            return GetTIMResult<TIMResult>(NativeTIm.TIMConvCleanConversationUnreadMessageCount(convId, cleanTimestamp, cleanSequence, NativeTIm.tIMCommCallbackDelegate, user_data));
        }

        /// <summary>
        /// Follows the same success and failure split as the other option callbacks, then writes a
        /// completion line through NLog whichever branch ran.
        /// </summary>
        private void TIMConvCleanConversationUnreadMessageCountCallbackDelegate(uint code, string desc, string json_params, IntPtr user_data)
        {
            TimResultModel model = CreateTimResult(code, desc, user_data);
            int commandId = (int)user_data;
            if (code == (uint)TIMResult.ERR_SUCC)
            {
                tIMEventCallback?.OnTIMConvCleanConversationUnreadMessageCountCallback(model, commandId);
            }
            else
            {
                tIMEventCallback?.OnTimCallFailed(code, desc, commandId);
            }
            logger.Error("回调.TIMConvCleanConversationUnreadMessageCountCallbackDelegate完成");
        }

        /// <summary>
        /// TIM sdk all functional switch, global configuration service. Users can expand their own configuration items like this
        /// </summary>
        public DoTIMResult SetTImConfig()
        {
            string jsonConfig = JsonConvert.SerializeObject(configSetting.tIMSetConfig);
            NativeTIm.tIMCommCallbackDelegate = TIMSetConfigCallbackEvent;
            return GetTIMResult<TIMResult>(NativeTIm.TIMSetConfig(jsonConfig.ToUTF8String(), NativeTIm.tIMCommCallbackDelegate, IntPtr.Zero));
        }

        /// <summary>
        /// Console logging only; the config outcome is not forwarded to the event sink.
        /// </summary>
        private void TIMSetConfigCallbackEvent(uint code, string desc, string json_params, IntPtr user_data)
        {
            Console.WriteLine("TIMSetConfigCallbackEvent:code:" + code.ToString() + ";desc:" + desc + ";json_params=" + json_params);
        }

        /// <summary>
        /// Login Service
        /// </summary>
        /// <param name="userId">userId</param>
        /// <param name="userSign">User status authority Authentication Access Token</param>
        /// <returns></returns>
        public DoTIMResult Login(string userId, string userSign)
        {
            return GetTIMResult<TIMResult>(NativeTIm.TIMLogin(userId, userSign, onTIMLoginCallbackDelegate, IntPtr.Zero));
        }

        /// <summary>
        /// Logout Service
        /// </summary>
        /// <returns></returns>
        public DoTIMResult TIMLogout()
        {
            return GetTIMResult<TIMResult>(NativeTIm.TIMLogout(onTIMLoginCallbackDelegate, IntPtr.Zero));
        }

        /// <summary>
        /// Login Callback 
        /// </summary>
        /// <param name="code"></param>
        /// <param name="desc"></param>
        /// <param name="json_params"></param>
        /// <param name="user_data"></param>
        private void OnTIMLoginCallbackEvent(uint code, string desc, string json_params, IntPtr user_data)
        {
            TimResultModel model = CreateTimResult(code, desc, user_data);
            tIMEventCallback?.OnTIMLoginCallback(model);
        }

        /// <summary>
        /// Overload that converts user_data to an int command id before building the model, for
        /// callbacks that receive it as a pointer.
        /// </summary>
        private TimResultModel CreateTimResult(uint code, string desc, IntPtr userData)
        {
            int commandId = (int)userData;
            return CreateTimResult(code, desc, commandId);
        }

        /// <summary>
        /// Plain constructor of the result model; code, desc and commandId are copied across
        /// unchanged.
        /// </summary>
        private TimResultModel CreateTimResult(uint code, string desc, int commandId)
        {
            return new TimResultModel
            {
                code = code,
                desc = desc,
                commandId = commandId
            };
        }

        /// <summary>
        /// Send TIM Message Read Report Service
        /// </summary>
        /// <param name="conv_id">CID</param>
        /// <param name="conv_type">CONVERSATION_TYPE</param>
        /// <param name="json_msg_param">Message Entity</param>
        /// <param name="cmd">Galvivel Command Entity</param>
        /// <returns></returns>
        public int TIMMsgReportReaded(string conv_id, TIMConvType conv_type, string json_msg_param, TimAsyncCommand cmd)
        {
            IntPtr user_data = new IntPtr(cmd.Id);
            return NativeTIm.TIMMsgReportReaded(conv_id, conv_type, json_msg_param, onTIMSendTIMMsgReportReadedDelegate, user_data);
        }

        /// <summary>
        /// Send TIM Message Read Report Callback
        /// </summary>
        /// <param name="code"></param>
        /// <param name="desc"></param>
        /// <param name="jsonParams"></param>
        /// <param name="user_data"></param>
        private void OnSendTIMMsgReportReadedCallBack(uint code, string desc, IntPtr jsonParams, IntPtr user_data = default)
        {
            string jsonMsg = MarshalNativeToManaged(jsonParams);
            Console.WriteLine("OnSendTIMMsgReportReadedCallBack:code:" + code.ToString() + ";desc:" + desc + ";json_params=" + jsonMsg);
            TimResultModel model = CreateTimResult(code, desc, user_data);
            if (code == (uint)TIMResult.ERR_SUCC)
            {
                tIMEventCallback?.OnTIMMsgReportReadedCallback(model);
            }
            else
            {
                tIMEventCallback?.OnTimCallFailed(model);
            }
        }

        /// <summary>
        /// 消息拉取
        /// </summary>
        /// <param name="conv_id"></param>
        /// <param name="tIMConvType"></param>
        /// <param name="msgGetMsg"></param>
        /// <param name="cmd"></param>
        /// <returns></returns>
        public DoTIMResult TIMMsgGetMsgList(string conv_id, TIMConvType tIMConvType, TIMEntity.Message.MsgGetMsgListParam msgGetMsg, TimAsyncCommand cmd)
        {
            IntPtr user_data = new IntPtr(cmd.Id);
            return GetTIMResult<TIMResult>(NativeTIm.TIMMsgGetMsgList(conv_id, tIMConvType, JsonConvert.SerializeObject(msgGetMsg).ToUTF8Bytes(), NativeTIm.onTIMMsgGetMsgListCallbackDelegate, user_data));
        }

        /// <summary>
        /// On success an empty payload yields no notification; a JSON parse error is only logged to
        /// the console, so the sink hears nothing in that case either.
        /// </summary>
        private void OnTIMMsgGetMsgListCallback(uint code, string desc, IntPtr jsonParams, IntPtr user_data)
        {
            int commandId = (int)user_data;
            TimResultModel result = CreateTimResult(code, desc, commandId);
            if (code == (uint)TIMResult.ERR_SUCC)
            {
                string jsonMsg = MarshalNativeToManaged(jsonParams);
                if (!string.IsNullOrEmpty(jsonMsg))
                {
                    try
                    {
                        var responseDto = JsonConvert.DeserializeObject<List<TIMEntity.Message.Message>>(jsonMsg);
                        tIMEventCallback?.OnTIMMsgGetMsgList(result, responseDto);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("OnTIMRecvNewMsgCallbackEvent:" + ex.Message);
                    }
                }
            }
            else
            {
                tIMEventCallback?.OnTimCallFailed(result);
            }
        }

        /// <summary>
        /// 发送文本消息
        /// </summary>
        /// <param name="convId">convId</param>
        /// <param name="tIMConvType">tIMConvType</param>
        /// <param name="content">content</param>
        /// <param name="command">Return ConvID, send message status callback use 
        /// the corresponding relationship</param>
        /// <returns></returns>
        public DoTIMResult TIMMsgSendTextMsg(string convId, TIMConvType tIMConvType, string content, TimAsyncCommand command)
        {
            TextElem textElem = new TextElem()
            {
                Elem_Type = TIMElemType.kTIMElem_Text,
                Text_Elem_Content = content
            };
            return TIMMsgSendNewMsg(convId, tIMConvType, textElem, command.Id);
        }

        /// <summary>
        /// 发送自定义消息
        /// </summary>
        /// <param name="convId">convId</param>
        /// <param name="tIMConvType">tIMConvType</param>
        /// <param name="content">content</param>
        /// <param name="description">description</param>
        /// <param name="command">Return ConvID, send message status callback use 
        /// the corresponding relationship</param>
        /// <param name="isOnlineMsg">是否在线消息</param>
        /// <returns></returns>
        public DoTIMResult TIMMsgSendCustomMsg(string convId, TIMConvType tIMConvType, string content, string description, TimAsyncCommand command, bool isOnlineMsg = false)
        {
            CustomElem textElem = new CustomElem()
            {
                Elem_Type = TIMElemType.kTIMElem_Custom,
                Custom_Elem_Desc = description,
                Custom_Elem_Ext = "",
                Custom_Elem_Data = content
            };
            return TIMMsgSendNewMsg(convId, tIMConvType, textElem, command.Id, isOnlineMsg);
        }

        /// <summary>
        /// 发送语音消息
        /// </summary>
        /// <param name="convId">convId</param>
        /// <param name="tIMConvType">tIMConvType</param>
        /// <param name="soundPath">soundPath</param>
        /// <returns></returns>
        public DoTIMResult TIMMsgSendSoundMsg(string convId, TIMConvType tIMConvType, string soundPath)
        {
            SoundElem textElem = new SoundElem()
            {
                Elem_Type = TIMElemType.kTIMElem_Sound,
                Sound_Elem_File_Path = soundPath
            };
            return TIMMsgSendNewMsg(convId, tIMConvType, textElem);
        }

        /// <summary>
        /// 发送图片消息
        /// </summary>
        /// <param name="convId">convId</param>
        /// <param name="tIMConvType">tIMConvType</param>
        /// <param name="imagePath">imagePath</param>
        /// <returns></returns>
        public DoTIMResult TIMMsgSendImageMsg(string convId, TIMConvType tIMConvType, string imagePath)
        {
            ImageElem textElem = new ImageElem()
            {
                Elem_Type = TIMElemType.kTIMElem_Image,
                Image_Elem_Orig_Path = imagePath,
                Image_Elem_Level = TIMImageLevel.kTIMImageLevel_Compression,
                Image_Elem_Format = 1
            };
            return TIMMsgSendNewMsg(convId, tIMConvType, textElem);
        }

        /// <summary>
        /// 发送视频消息
        /// </summary>
        /// <param name="convId">convId</param>
        /// <param name="tIMConvType">tIMConvType</param>
        /// <param name="elem">itmelem</param>
        /// <returns></returns>
        public DoTIMResult TIMMsgSendViedoMsg(string convId, TIMConvType tIMConvType, VideoElem elem)
        {
            return TIMMsgSendNewMsg(convId, tIMConvType, elem);
        }

        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="convId"></param>
        /// <param name="tIMConvType"></param>
        /// <param name="elem"></param>
        /// <param name="mode"></param>
        /// <param name="is_Online_Msg"></param>
        /// <returns></returns>
        public DoTIMResult TIMMsgSendNewMsg(string convId, TIMConvType tIMConvType, TIMEntity.Message.Elem.Elem elem, int mode = 0, bool is_Online_Msg = false)
        {
            TIMEntity.Message.Message message = new TIMEntity.Message.Message()
            {
                Message_Is_Online_Msg = is_Online_Msg,
                Message_Elem_Array = new List<TIMEntity.Message.Elem.Elem>() { elem }
            };
            return GetTIMResult<TIMResult>(NativeTIm.TIMMsgSendNewMsg(convId, tIMConvType, message.ToJsonString<TIMEntity.Message.Message>().ToUTF8Bytes(), onTIMMsgSendNewMsgCallBackDelegate, mode));
        }

        /// <summary>
        /// Receives the command id directly as an int. A success code with an empty payload falls
        /// to the else branch and is reported through OnTimCallFailed like a real failure.
        /// </summary>
        public void OnTIMMsgSendNewMsgCallBack(uint code, string desc, IntPtr jsonParams, int commandId)
        {
            TimResultModel result = CreateTimResult(code, desc, commandId);
            string jsonMsg = MarshalNativeToManaged(jsonParams);
            if (code == (uint) TIMResult.ERR_SUCC && jsonMsg != "")
            {
                try
                {
                    var responseDto = JsonConvert.DeserializeObject<TIMEntity.Message.Message>(jsonMsg);
                    if (responseDto != null)
                    {
                        // The single sent message is wrapped in a list so the sink uses the same
                        // shape as message-list results.
                        List<TIMEntity.Message.Message> msgs = new List<TIMEntity.Message.Message> { responseDto };
                        tIMEventCallback?.OnTIMSendMsg(result, msgs);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("OnTIMMsgSendNewMsgCallBack:" + ex.Message);
                }
            }
            else
            {
                tIMEventCallback?.OnTimCallFailed(result);
            }
        }

        /// <summary>
        /// The message list is serialized to a null-terminated UTF-8 buffer that is freed right
        /// after the native call returns; the delete handler is set in the shared common field
        /// first.
        /// </summary>
        public DoTIMResult TIMMsgListDelete(string convId, TIMConvType tIMConvType, List<TIMEntity.Message.Message> models, TimAsyncCommand command)
        {
            tIMCommCallbackDelegate = HandleTIMMsgDelete;
            IntPtr user_data = new IntPtr(command.Id);
            string json = JsonConvert.SerializeObject(models);
            byte[] jsonBytes = System.Text.Encoding.UTF8.GetBytes(json);
            IntPtr unManagedPointer = Marshal.AllocHGlobal(jsonBytes.Length + 1);
            Marshal.Copy(jsonBytes, 0, unManagedPointer, jsonBytes.Length);
            Marshal.WriteByte(unManagedPointer, jsonBytes.Length, 0);
            int result = NativeTIm.TIMMsgListDelete(convId, tIMConvType, unManagedPointer, tIMCommCallbackDelegate, user_data);
            Marshal.FreeHGlobal(unManagedPointer);
            return GetTIMResult<TIMResult>(result);
        }

        /// <summary>
        /// Forwards the result and the raw JSON whatever the code, so success and failure arrive
        /// through the same sink method.
        /// </summary>
        private void HandleTIMMsgDelete(uint code, string desc, string json_params, IntPtr user_data)
        {
            TimResultModel result = CreateTimResult(code, desc, user_data);
            tIMEventCallback?.OnTIMMsgListDelete(result, json_params);
        }

        /// <summary>
        /// TIM 获取好友列表
        /// </summary>
        /// <returns></returns>
        public DoTIMResult TIMFriendshipGetFriendProfileList()
        {
            return GetTIMResult<TIMResult>(NativeTIm.TIMFriendshipGetFriendProfileList(onTIMFriendshipGetFriendProfileListCallBackDelegate, IntPtr.Zero));
        }

        /// <summary>
        /// Only success is handled; a failure code produces no notification, and a null
        /// deserialization result is dropped.
        /// </summary>
        private void OnTIMFriendshipGetFriendProfileListCallBack(uint code, string desc, IntPtr jsonParams, IntPtr user_data = default)
        {
            if (code == (uint) TIMResult.ERR_SUCC)
            {
                string json = MarshalNativeToManaged(jsonParams);
                List<FriendProfile> friends = JsonConvert.DeserializeObject<List<FriendProfile>>(json);
                if (friends != null)
                {
                    tIMEventCallback?.OnTIMFriendshipGetFriendProfileList(friends);
                }
            }
        }

        /// <summary>
        /// Galvivel 修改好友资料
        /// </summary>
        /// <param name="identifier"></param>
        /// <param name="json_modify_friend_info_param"></param>
        /// <returns></returns>
        public DoTIMResult TIMFriendshipModifyFriendProfile(string identifier, FriendProfileItem json_modify_friend_info_param)
        {
            var jsonStr = JsonConvert.SerializeObject(new { identifier, json_modify_friend_info_param });
            return GetTIMResult<TIMResult>(NativeTIm.TIMFriendshipModifyFriendProfile(jsonStr.ToUTF8Bytes(), onTIMFriendshipModifyFriendProfileCallBackDelegate, IntPtr.Zero));
        }

        /// <summary>
        /// Receives the modify result and does nothing with it, so no outcome of
        /// TIMFriendshipModifyFriendProfile reaches tIMEventCallback.
        /// </summary>
        private void OnTIMFriendshipModifyFriendProfileCallBack(uint code, string desc, string jsonParams, IntPtr user_data)
        {
            
        }

        /// <summary>
        /// Galvivel 获取好友请求列表
        /// </summary>
        /// <param name="seq"></param>
        /// <param name="tIMFriendPendencyType"></param>
        /// <returns></returns>
        public DoTIMResult TIMFriendshipGetPendencyList(int seq= 0, TIMFriendPendencyType tIMFriendPendencyType = TIMFriendPendencyType.FriendPendencyTypeComeIn)
        {
            string jsonParams = new FriendshipGetPendencyListParam(seq, tIMFriendPendencyType).ToJsonString<FriendshipGetPendencyListParam>();
            var getPendencyParam = jsonParams.ToUTF8Bytes();
            return GetTIMResult<TIMResult>(NativeTIm.TIMFriendshipGetPendencyList(getPendencyParam, onTIMFriendshipGetPendencyListCallBackDelegate, IntPtr.Zero));
        }

        /// <summary>
        /// Success with a payload that deserializes to a page is forwarded; failures and null
        /// results are ignored.
        /// </summary>
        private void OnTIMFriendshipGetPendencyListCallBack(uint code, string desc, IntPtr jsonParams, IntPtr user_data)
        {
            if (code == (uint)TIMResult.ERR_SUCC)
            {
                var model = JsonConvert.DeserializeObject<PendencyPage>(MarshalNativeToManaged(jsonParams));
                if(model != null)
                {
                    tIMEventCallback?.OnTIMFriendshipGetPendencyList(model);
                }
            }
        }

        /// <summary>
        /// 添加好友请求
        /// </summary>
        /// <param name="friendshipAddFriend"></param>
        /// <returns></returns>
        public DoTIMResult TIMFriendshipAddFriend(FriendshipAddFriendParam friendshipAddFriend)
        {
            return GetTIMResult<TIMResult>(NativeTIm.TIMFriendshipAddFriend(friendshipAddFriend.ToJsonString<FriendshipAddFriendParam>().ToUTF8Bytes(), onTIMFriendshipAddFriendCallBackDelegate, IntPtr.Zero));
        }

        /// <summary>
        /// Only logs a success; neither success nor failure is forwarded to the sink.
        /// </summary>
        private void OnTIMFriendshipAddFriendCallBack(uint code, string desc, IntPtr jsonParams, IntPtr user_data)
        {
            if (code == (uint) TIMResult.ERR_SUCC)
            {
                Console.WriteLine("OnTIMFriendshipAddFriendCallBack");
            }
        }
      

        /// <summary>
        /// 处理好友请求
        /// </summary>
        /// <param name="friendRespone"></param>
        /// <returns></returns>
        public DoTIMResult TIMFriendshipHandleFriendAddRequest(FriendRespone friendRespone)
        {
            NativeTIm.tIMCommCallbackDelegate = HandleFriendAddRequestCallBack;
            return GetTIMResult<TIMResult>(NativeTIm.TIMFriendshipHandleFriendAddRequest(friendRespone.ToJsonString<FriendRespone>().ToUTF8Bytes(), NativeTIm.tIMCommCallbackDelegate, IntPtr.Zero));
        }

        /// <summary>
        /// Console-only handler; the outcome of handling a friend request is not forwarded.
        /// </summary>
        private void HandleFriendAddRequestCallBack(uint code, string desc, string json_params, IntPtr user_data)
        {
            Console.WriteLine("HandleFriendAddRequestCallBack");
        }

        /// <summary>
        /// 删除好友
        /// </summary>
        /// <param name="friendshipDeleteFriendParam"></param>
        /// <returns></returns>
        public DoTIMResult TIMFriendshipDeleteFriend(FriendshipDeleteFriendParam friendshipDeleteFriendParam)
        {
            NativeTIm.tIMCommCallbackDelegate = OnTIMFriendshipDeleteFriendCallBack;
            return GetTIMResult<TIMResult>(NativeTIm.TIMFriendshipDeleteFriend(friendshipDeleteFriendParam.ToJsonString<FriendshipDeleteFriendParam>().ToUTF8Bytes(), NativeTIm.tIMCommCallbackDelegate, IntPtr.Zero));
        }

        private void OnTIMFriendshipDeleteFriendCallBack(uint code, string desc, string json_params, IntPtr user_data)
        {
            Console.WriteLine("OnTIMFriendshipDeleteFriendCallBack");
        }


        /// <summary>
        /// Galvivel 获取用户信息期和
        /// </summary>
        /// <param name="identifierArr"></param>
        /// <param name="force_update"></param>
        /// <param name="command"></param>
        /// <returns></returns>
        public DoTIMResult TIMProfileGetUserProfileList(string[] identifierArr, bool force_update, TimAsyncCommand command)
        {
            IntPtr user_data = new IntPtr(command.Id);
            return GetTIMResult<TIMResult>(NativeTIm.TIMProfileGetUserProfileList(JsonConvert.SerializeObject(new { force_update, identifierArr }).ToUTF8Bytes(), onTIMProfileGetUserProfileListCallBackDelegate, user_data));
        }

        /// <summary>
        /// Takes user_data directly as an int; on success that same value is passed to
        /// GetUserProfileList, and on failure it is passed to OnTimCallFailed.
        /// </summary>
        private void OnTIMProfileGetUserProfileListCallBack(uint code, string desc, IntPtr jsonParams, int user_data = default)
        {
            string jsonMsg = MarshalNativeToManaged(jsonParams);
            int commandId = user_data;
            if (code == (uint)TIMResult.ERR_SUCC)
            {
                Console.WriteLine("OnTIMProfileGetUserProfileListCallBack:" +jsonMsg);
                var userProfiles  = jsonMsg.StringToObject<List<UserProfile>>();
                tIMEventCallback?.GetUserProfileList(userProfiles, user_data);
            }
            else
            {
                tIMEventCallback?.OnTimCallFailed(code, desc, commandId);
            }
        }




        /// <summary>
        /// 修改用户资料
        /// </summary>
        /// <param name="modifyInfo"></param>
        /// <returns></returns>
        public DoTIMResult TIMProfileModifySelfUserProfile(Dictionary<string, object> modifyInfo)
        {
            return GetTIMResult<TIMResult>(NativeTIm.TIMProfileModifySelfUserProfile(JsonConvert.SerializeObject(modifyInfo), onTIMProfileModifySelfUserProfileCallBackDelegate, IntPtr.Zero));
        }

        /// <summary>
        /// Casts the int to TIMProfileAddPermission and sends it under the key
        /// tIMProfileAddPermission; the cast performs no range check.
        /// </summary>
        public DoTIMResult TIMProfileModifySelfUserProfile(int tIMProfileAddPermission)
        {
            return GetTIMResult<TIMResult>(NativeTIm.TIMProfileModifySelfUserProfile(JsonConvert.SerializeObject(new { tIMProfileAddPermission = (TIMProfileAddPermission)tIMProfileAddPermission }), onTIMProfileModifySelfUserProfileCallBackDelegate, IntPtr.Zero));
        }
        /// <summary>
        /// Logs the payload only; modify results from both overloads are not forwarded.
        /// </summary>
        private void OnTIMProfileModifySelfUserProfileListCallBack(uint code, string desc, IntPtr jsonParams, IntPtr user_data)
        {
            string jsonMsg = MarshalNativeToManaged(jsonParams);
            Console.WriteLine("OnTIMProfileModifySelfUserProfileListCallBack:" +jsonMsg);
        }

        /// <summary>
        /// 下载指定文件
        /// </summary>
        /// <param name="messgaeUniqueId"></param>
        /// <param name="downloadElemParam"></param>
        /// <param name="savePath"></param>
        /// <param name="convId"></param>
        /// <returns></returns>
        public DoTIMResult TIMMsgDownloadElemToPath(long messgaeUniqueId, DownloadElemParam downloadElemParam, string savePath, string convId)
        {
            // 下载在调用返回后异步完成：user_data 放在非托管内存中，下载完成的回调读出后释放
            IntPtr userData = $"{messgaeUniqueId}|{downloadElemParam.Msg_Download_Elem_Param_Type}|{convId}\0".ToUTF8Bytes().BytesToStruct();
            // The download parameters and the save path are each passed as UTF-8 bytes.
            return GetTIMResult<TIMResult>(NativeTIm.TIMMsgDownloadElemToPath(downloadElemParam.ToJsonString<DownloadElemParam>().ToUTF8Bytes(), savePath.ToUTF8Bytes(), onTIMMsgDownloadElemToPathCallbackDelegate, userData));
        }

        /// <summary>
        /// Only the callback where current size equals total size decodes and frees userData;
        /// earlier progress callbacks leave it intact for the completing one.
        /// </summary>
        public void OnTIMMsgDownloadElemToPathCallback(uint code, string desc, IntPtr jsonParams, IntPtr userData)
        {
            string jsonMsg = MarshalNativeToManaged(jsonParams);
            // Non-success codes and empty payloads skip the whole body, including the completion
            // notice.
            if (code == (int)TIMResult.ERR_SUCC && jsonMsg != "")
            {
                var result = jsonMsg.StringToObject<MsgDownloadElemResult>();
                if (result.Msg_Download_Elem_Result_Current_Size == result.Msg_Download_Elem_Result_Total_Size)
                {
                    // The string must be read before FreeHGlobal below. A convId that itself
                    // contains '|' would be split, and only its first piece would reach the sink.
                    string[] guidPath = MarshalNativeToManaged(userData).Split('|');
                    Marshal.FreeHGlobal(userData);
                    // The type part is the enum's name as written by string interpolation, so
                    // Enum.Parse turns it back into the same TIMDownloadType value.
                    tIMEventCallback?.DownloadComplate(long.Parse(guidPath[0]),
                        (TIMDownloadType)Enum.Parse(typeof(TIMDownloadType), guidPath[1]),
                        guidPath[2]
                        );
                }
                Console.WriteLine("OnTIMMsgDownloadElemToPathCallback:code:" + code.ToString() + ";desc:" + desc + ";json_params=" + jsonMsg);
            }
        }

        /// <summary>
        /// Stores each handler in a static NativeTIm delegate field, which keeps it reachable while
        /// native code may call it; requests and listeners read these fields, so this must run
        /// first.
        /// </summary>
        private void InitCallbackDelegate()
        {
            onTIMLoginCallbackDelegate = OnTIMLoginCallbackEvent;
            tIMRecvNewMsgCallbackDelegate = OnTIMRecvNewMsgCallbackEvent;
            // The remove-listener field points at the same receive handler as the add field.
            tIMRemoveRecvNewMsgCallbackDelegate = OnTIMRecvNewMsgCallbackEvent;
            tIMMsgReadedReceiptCallbackDelegate = OnIMMsgReadedReceiptCallbackEvent;
            tIMMsgRevokeCallbackDelegate = OnIMMsgRevokeCallbackEvent;
            tIMMsgElemUploadProgressCallbackDelegate = OnIMMsgElemUploadProgressCallbackEvent;
            tIMGroupTipsEventCallbackDelegate = OnIMGroupTipsEventCallbackEvent;
            tIMConvEventCallbackDelegate = OnTIMConvCreateCallBackEvent;
            tIMNetworkStatusListenerCallbackDelegate = OnIMNetworkStatusListenerCallbackEvent;
            tIMKickedOfflineCallbackDelegate = OnTIMKickedOfflineCallbackEvent;
            tIMUserSigExpiredCallbackDelegate = OnTIMUserSigExpiredCallbackEvent;
            tIMOnAddFriendCallbackDelegate = OnTIMOnAddFriendCallbackEvent;
            tIMOnDeleteFriendCallbackDelegate = OnOnDeleteFriendCallbackEvent;
            tIMUpdateFriendProfileCallbackDelegate = OnTIMUpdateFriendProfileCallbackEvent;
            tIMFriendAddRequestCallbackDelegate = OnIMFriendAddRequestCallbackEvent;
            tIMLogCallbackDelegate = OnIMLogCallbackCallbackEvent;
            tIMMsgUpdateCallbackDelegate = OnIMMsgUpdateCallbackEvent;
            onTIMSendTIMMsgReportReadedDelegate = OnSendTIMMsgReportReadedCallBack;
            onTIMFriendshipGetFriendProfileListCallBackDelegate = OnTIMFriendshipGetFriendProfileListCallBack;
            onTIMConvGetLocalConvListCallBackDelegate = OnTIMConvGetLocalConvListCallBack;
            onTIMProfileGetUserProfileListCallBackDelegate = OnTIMProfileGetUserProfileListCallBack;
            onTIMProfileModifySelfUserProfileCallBackDelegate = OnTIMProfileModifySelfUserProfileListCallBack;
            onTIMFriendshipModifyFriendProfileCallBackDelegate = OnTIMFriendshipModifyFriendProfileCallBack;
            onTIMMsgGetMsgListCallbackDelegate = OnTIMMsgGetMsgListCallback;
            onTIMMsgDownloadElemToPathCallbackDelegate = OnTIMMsgDownloadElemToPathCallback;
            onTIMMsgSendNewMsgCallBackDelegate = OnTIMMsgSendNewMsgCallBack;
            onTIMFriendshipGetPendencyListCallBackDelegate = OnTIMFriendshipGetPendencyListCallBack;
            onTIMFriendshipAddFriendCallBackDelegate = OnTIMFriendshipAddFriendCallBack;
            tIMConvTotalUnreadMessageCountChangedCallbackDelegate = OnIMConvTotalUnreadMessageCountChangedCallbackEvent;
            tIMGroupGetGroupInfoListCallbackDelegatePtr = HandleGroupGetGroupInfoList;
            tIMGroupCreateCallabckDelegatePtr = HandleTIMGroupCreate;
            tIMGroupSetCallbackDelegatePtr = HandleTIMGroupSetCallback;
            tIMGroupGetMemberInfoListCallbackDelegatePtr = HandleTIMGroupGetMemberInfoListCallback;
        }

        /// <summary>
        /// Registers each listener with IntPtr.Zero user_data, so every listener handler sees
        /// user_data 0; the fields it passes are null unless InitCallbackDelegate ran first.
        /// </summary>
        public void AddListenerCallback()
        {
            // Unqualified name reaches the same NativeTIm field through the using static import.
            NativeTIm.TIMAddRecvNewMsgCallback(tIMRecvNewMsgCallbackDelegate, IntPtr.Zero);
            NativeTIm.TIMSetMsgReadedReceiptCallback(NativeTIm.tIMMsgReadedReceiptCallbackDelegate, IntPtr.Zero);
            NativeTIm.TIMSetMsgRevokeCallback(NativeTIm.tIMMsgRevokeCallbackDelegate, IntPtr.Zero);
            NativeTIm.TIMSetMsgElemUploadProgressCallback(NativeTIm.tIMMsgElemUploadProgressCallbackDelegate, IntPtr.Zero);
            NativeTIm.TIMSetGroupTipsEventCallback(NativeTIm.tIMGroupTipsEventCallbackDelegate, IntPtr.Zero);
            NativeTIm.TIMSetConvEventCallback(NativeTIm.tIMConvEventCallbackDelegate, IntPtr.Zero);
            NativeTIm.TIMSetNetworkStatusListenerCallback(NativeTIm.tIMNetworkStatusListenerCallbackDelegate, IntPtr.Zero);
            NativeTIm.TIMSetKickedOfflineCallback(NativeTIm.tIMKickedOfflineCallbackDelegate, IntPtr.Zero);
            NativeTIm.TIMSetUserSigExpiredCallback(NativeTIm.tIMUserSigExpiredCallbackDelegate, IntPtr.Zero);
            NativeTIm.TIMSetOnAddFriendCallback(NativeTIm.tIMOnAddFriendCallbackDelegate, IntPtr.Zero);
            NativeTIm.TIMSetOnDeleteFriendCallback(NativeTIm.tIMOnDeleteFriendCallbackDelegate, IntPtr.Zero);
            NativeTIm.TIMSetUpdateFriendProfileCallback(NativeTIm.tIMUpdateFriendProfileCallbackDelegate, IntPtr.Zero);
            NativeTIm.TIMSetFriendAddRequestCallback(NativeTIm.tIMFriendAddRequestCallbackDelegate, IntPtr.Zero);
            NativeTIm.TIMSetMsgUpdateCallback(NativeTIm.tIMMsgUpdateCallbackDelegate, IntPtr.Zero);
            NativeTIm.TIMSetConvTotalUnreadMessageCountChangedCallback(NativeTIm.tIMConvTotalUnreadMessageCountChangedCallbackDelegate, IntPtr.Zero);
        }

        /// <summary>
        /// 会话未读总数变更回调
        /// </summary>
        /// <param name="jsonMsgArray"></param>
        /// <param name="user_data"></param>
        private void OnIMConvTotalUnreadMessageCountChangedCallbackEvent(IntPtr jsonMsgArray, IntPtr user_data)
        {
            string jsonMsg = MarshalNativeToManaged(jsonMsgArray);
            Console.WriteLine("OnIMMsgUpdateCallbackEvent:json_msg_array:" + jsonMsg);
        }

        /// <summary>
        /// 消息更新回调
        /// </summary>
        /// <param name="jsonMsgArray"></param>
        /// <param name="user_data"></param>
        private void OnIMMsgUpdateCallbackEvent(IntPtr jsonMsgArray, IntPtr user_data)
        {
            string jsonMsg = MarshalNativeToManaged(jsonMsgArray);
            Console.WriteLine("OnIMMsgUpdateCallbackEvent:json_msg_array:" + jsonMsg);
        }

        /// <summary>
        /// SDK log lines are echoed to the console with their level.
        /// </summary>
        private void OnIMLogCallbackCallbackEvent(TIMLogLevel tIMLogLevel, string log, IntPtr user_data)
        {
            Console.WriteLine($"OnIMLogCallbackCallbackEvent:tIMLogLevel:{tIMLogLevel};log:{log}");
        }

        /// <summary>
        /// Friend-request events are received and ignored.
        /// </summary>
        private void OnIMFriendAddRequestCallbackEvent(IntPtr jsonFriendProfileUpdateArray, IntPtr user_data)
        {
            
        }


        #region Friend Call Back Event
        /// <summary>
        /// Logs friend profile updates; no notification reaches the sink.
        /// </summary>
        private void OnTIMUpdateFriendProfileCallbackEvent(IntPtr jsonFriendProfileUpdateArray, IntPtr user_data)
        {
            string jsonMsg = MarshalNativeToManaged(jsonFriendProfileUpdateArray);
            Console.WriteLine("OnTIMUpdateFriendProfileCallbackEvent:" + jsonMsg);
        }

        /// <summary>
        /// Logs the added-friend identifiers only.
        /// </summary>
        private void OnTIMOnAddFriendCallbackEvent(IntPtr jsonIdentifierArray, IntPtr user_data)
        {
            string jsonMsg = MarshalNativeToManaged(jsonIdentifierArray);
            Console.WriteLine("OnTIMOnAddFriendCallbackEvent:" + jsonMsg);
        }

        /// <summary>
        /// Logs the deleted-friend identifiers only.
        /// </summary>
        private void OnOnDeleteFriendCallbackEvent(IntPtr jsonIdentifierArray, IntPtr user_data)
        {
            string jsonMsg = MarshalNativeToManaged(jsonIdentifierArray);
            Console.WriteLine("OnOnDeleteFriendCallbackEvent:" + jsonMsg);
        }
        #endregion

        #region IMGroup Call Back Event
        /// <summary>
        /// Passes the tips payload to the sink as a raw JSON string, unparsed, after logging it.
        /// </summary>
        private void OnIMGroupTipsEventCallbackEvent(IntPtr jsonGroupTipArray, IntPtr user_data)
        {
            string jsonMsg = MarshalNativeToManaged(jsonGroupTipArray);
            Console.WriteLine("OnIMGroupTipsEventCallbackEvent:" + jsonMsg);
            tIMEventCallback?.GroupTipEventNotice(jsonMsg);
        }
        #endregion


        #region User Call Back Event
        /// <summary>
        /// Logs the identifiers but notifies the sink without them.
        /// </summary>
        private void OnTIMUserSigExpiredCallbackEvent(IntPtr jsonIdentifierArray, IntPtr user_data)
        {
            string jsonMsg = MarshalNativeToManaged(jsonIdentifierArray);
            Console.WriteLine("OnTIMUserSigExpiredCallbackEvent:" + jsonMsg);
            tIMEventCallback?.OnTIMUserSigExpiredCallbackEvent();
        }
        #endregion

        #region Message Call Back Event
        /// <summary>
        /// index, cur_size and total_size are not used; only the message JSON is logged.
        /// </summary>
        private void OnIMMsgElemUploadProgressCallbackEvent(IntPtr jsonMsg, uint index, uint cur_size, uint total_size, IntPtr user_data)
        {
            string jsonMessgae = MarshalNativeToManaged(jsonMsg);
            Console.WriteLine("OnIMMsgElemUploadProgressCallbackEvent:" + jsonMessgae);
        }

        /// <summary>
        /// Revoke notices are logged only.
        /// </summary>
        private void OnIMMsgRevokeCallbackEvent(IntPtr jsonMsgRevokeInfoArray, IntPtr user_data)
        {
            string jsonMsg = MarshalNativeToManaged(jsonMsgRevokeInfoArray);
            Console.WriteLine("OnIMMsgRevokeCallbackEvent:" + jsonMsg);
        }

        /// <summary>
        /// Read receipts are logged only.
        /// </summary>
        private void OnIMMsgReadedReceiptCallbackEvent(IntPtr jsonMsgReadReceiptArray, IntPtr user_data)
        {
            string jsonMsg = MarshalNativeToManaged(jsonMsgReadReceiptArray);
            Console.WriteLine("OnIMMsgReadedReceiptCallbackEvent:" + jsonMsg);
        }

        /// <summary>
        /// Registered with IntPtr.Zero, so commandId is always 0 here; the whole body sits in a
        /// try, so a bad payload is logged instead of throwing back into native code.
        /// </summary>
        private void OnTIMRecvNewMsgCallbackEvent(IntPtr jsonMsgArray, IntPtr user_data)
        {
            try
            {
                string jsonMsg = MarshalNativeToManaged(jsonMsgArray);
                Trace.WriteLine(jsonMsgArray);
                if (!string.IsNullOrEmpty(jsonMsg))
                {
                    int commandId = (int)user_data;
                    var responseDto = JsonConvert.DeserializeObject<List<TIMEntity.Message.Message>>(jsonMsg);
                    tIMEventCallback?.OnTIMRecvNewMsg(commandId, responseDto);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("OnTIMRecvNewMsgCallbackEvent:" + ex.Message);
            }
        }
        #endregion

        #region  TIMGroupOperation class
        /// <summary>
        /// 创建群组
        /// </summary>
        /// <param name="model"></param>
        /// <param name="cmd"></param>
        /// <returns></returns>
        public DoTIMResult TIMGroupCreate(TimGroupCreateGroup model, TimAsyncCommand cmd)
        {
            IntPtr user_data = new IntPtr(cmd.Id);
            var createGroupStr = JsonConvert.SerializeObject(model);
            byte[] createGroupBytes = System.Text.Encoding.UTF8.GetBytes(createGroupStr);
            IntPtr unManagedPointer = Marshal.AllocHGlobal(createGroupBytes.Length + 1);
            Marshal.Copy(createGroupBytes, 0, unManagedPointer, createGroupBytes.Length);
            Marshal.WriteByte(unManagedPointer, createGroupBytes.Length, 0);
            int result = NativeTIm.TIMGroupCreate(unManagedPointer, tIMGroupCreateCallabckDelegatePtr, user_data);
            Marshal.FreeHGlobal(unManagedPointer);
            return GetTIMResult<TIMResult>(result);
        }

        /// <summary>
        /// There is no branch on code: the payload is deserialized and forwarded with the result
        /// model, so the sink sees success and failure together.
        /// </summary>
        private void HandleTIMGroupCreate(uint code, string desc, IntPtr jsonParams, IntPtr userData)
        {
            var result = CreateTimResult(code, desc, userData);
            var timCreateGroupResult = JsonConvert.DeserializeObject<TimCreateGroupResult>(MarshalNativeToManaged(jsonParams));
            tIMEventCallback?.CreateGroupCallback(result, timCreateGroupResult);
        }


        /// <summary>
        /// 获取已加入群列表
        /// </summary>
        /// <returns></returns>
        public DoTIMResult TIMGroupGetJoinedGroupList(TimAsyncCommand cmd)
        {
            tIMCommCallbackDelegate = HandleGroupGetJoinedGroupList;
            IntPtr user_data = new IntPtr(cmd.Id);
            return GetTIMResult<TIMResult>(NativeTIm.TIMGroupGetJoinedGroupList(NativeTIm.tIMCommCallbackDelegate, user_data));
        }

        /// <summary>
        /// The joined-group JSON is forwarded unparsed on success.
        /// </summary>
        private void HandleGroupGetJoinedGroupList(uint code, string desc, string json_params, IntPtr user_data)
        {
            int commandId = (int)user_data;
            if (code == (uint)TIMResult.ERR_SUCC)
            {
                tIMEventCallback?.GetJoinedGroupList(json_params, commandId);
            }
            else
            {
                tIMEventCallback?.OnTimCallFailed(code, desc, commandId);
            }
        }


        /// <summary>
        /// 向群组添加成员
        /// </summary>
        /// <param name="model"></param>
        /// <param name="cmd"></param>
        /// <returns></returns>
        public DoTIMResult TIMGroupInviteMember(GroupInviteMemberParam model, TimAsyncCommand cmd)
        {
            var str = model.ToJsonString<GroupInviteMemberParam>();
            tIMCommCallbackDelegate = HandleGroupInviteMember;
            IntPtr user_data = GCHandle.ToIntPtr(GCHandle.Alloc(new
            {
                CommandId = cmd.Id,
                GroupId = model.group_invite_member_param_group_id
            })); ;
            return GetTIMResult<TIMResult>(NativeTIm.TIMGroupInviteMember(str, NativeTIm.tIMCommCallbackDelegate, user_data));
        }

        /// <summary>
        /// The object is read and the handle freed before branching, so each handle is freed once
        /// per callback whatever the outcome.
        /// </summary>
        private void HandleGroupInviteMember(uint code, string desc, string json_params, IntPtr user_data)
        {
            GCHandle gch = GCHandle.FromIntPtr(user_data);
            dynamic obj = gch.Target;
            int commandId = obj.CommandId;
            string groupId = obj.GroupId;
            gch.Free();
            if (code == (uint)TIMResult.ERR_SUCC)
            {
                tIMEventCallback?.GroupInviteMemberCallback(json_params, groupId, commandId);
            }
            else
            {
                tIMEventCallback?.OnTimCallFailed(code, desc, commandId);
            }
        }

        /// <summary>
        /// 从群组删除成员
        /// </summary>
        /// <param name="model"></param>
        /// <param name="cmd"></param>
        /// <returns></returns>
        public DoTIMResult TIMGroupDeleteMember(GroupKickGroupMember model, TimAsyncCommand cmd)
        {
            var str = model.ToJsonString<GroupKickGroupMember>();
            tIMCommCallbackDelegate = HandleTIMGroupDeleteMember;
            IntPtr user_data = GCHandle.ToIntPtr(GCHandle.Alloc(new
            {
                CommandId = cmd.Id,
                GroupId = model.group_delete_member_param_group_id
            })); ;
            return GetTIMResult<TIMResult>(NativeTIm.TIMGroupDeleteMember(str, NativeTIm.tIMCommCallbackDelegate, user_data));
        }

        /// <summary>
        /// Mirrors HandleGroupInviteMember: unpack, free the handle, then report success with the
        /// raw JSON or report the failure.
        /// </summary>
        private void HandleTIMGroupDeleteMember(uint code, string desc, string json_params, IntPtr user_data)
        {
            GCHandle gch = GCHandle.FromIntPtr(user_data);
            dynamic obj = gch.Target;
            int commandId = obj.CommandId;
            string groupId = obj.GroupId;
            gch.Free();
            if (code == (uint)TIMResult.ERR_SUCC)
            {
                tIMEventCallback?.GroupDeleteMemberCallback(json_params, groupId, commandId);
            }
            else
            {
                tIMEventCallback?.OnTimCallFailed(code, desc, commandId);
            }
        }

        /// <summary>
        /// 退出群组
        /// </summary>
        /// <param name="group_id"></param>
        /// <returns></returns>
        public DoTIMResult TIMGroupQuit(string group_id)
        {
            tIMCommCallbackDelegate = HandleGroupQuitCallBack;
            return GetTIMResult<TIMResult>(NativeTIm.TIMGroupQuit(group_id, NativeTIm.tIMCommCallbackDelegate, IntPtr.Zero));
        }


        /// <summary>
        /// Same as the overload above, but cmd.Id is echoed back to the quit callback.
        /// </summary>
        public DoTIMResult TIMGroupQuit(string group_id, TimAsyncCommand cmd)
        {
            tIMCommCallbackDelegate = HandleGroupQuitCallBack;
            IntPtr user_data = new IntPtr(cmd.Id);
            return GetTIMResult<TIMResult>(NativeTIm.TIMGroupQuit(group_id, NativeTIm.tIMCommCallbackDelegate, user_data));
        }

        /// <summary>
        /// Both quit overloads share this handler; only the command id tells them apart.
        /// </summary>
        private void HandleGroupQuitCallBack(uint code, string desc, string json_params, IntPtr user_data)
        {
            int commandId = (int)user_data;
            if (code == (uint)TIMResult.ERR_SUCC)
            {
                tIMEventCallback?.QuitGroupCallback(commandId);
            }
            else
            {
                tIMEventCallback?.OnTimCallFailed(code, desc, commandId);
            }
        }


        /// <summary>
        /// 获取群组资料
        /// </summary>
        /// <param name="model"></param>
        /// <param name="cmd"></param>
        /// <returns></returns>
        public DoTIMResult TIMGroupGetGroupInfoList(List<string> model, TimAsyncCommand cmd)
        {
            IntPtr user_data = new IntPtr(cmd.Id);
            return GetTIMResult<TIMResult>(NativeTIm.TIMGroupGetGroupInfoList(JsonConvert.SerializeObject(model), tIMGroupGetGroupInfoListCallbackDelegatePtr, user_data));
        }

        /// <summary>
        /// The group info JSON is decoded from native memory and forwarded unparsed on success.
        /// </summary>
        private void HandleGroupGetGroupInfoList(uint code, string desc, IntPtr json_params, IntPtr user_data)
        {
            int commandId = (int)user_data;
            if (code == (uint)TIMResult.ERR_SUCC)
            {
                string groupInfos = MarshalNativeToManaged(json_params);
                tIMEventCallback?.GetGroupGetGroupInfoList(groupInfos, commandId);
            }
            else
            {
                tIMEventCallback?.OnTimCallFailed(code, desc, commandId);
            }
        }

        /// <summary>
        /// 加入群组
        /// </summary>
        /// <param name="group_id"></param>
        /// <param name="hello_msg"></param>
        /// <returns></returns>
        public DoTIMResult TIMGroupJoin(string group_id, string hello_msg)
        {
            tIMCommCallbackDelegate = HandleGroupJoinCallBack;
            
            return GetTIMResult<TIMResult>(NativeTIm.TIMGroupJoin(group_id, hello_msg, NativeTIm.tIMCommCallbackDelegate, IntPtr.Zero));
        }

        private void HandleGroupJoinCallBack(uint code, string desc, string json_params, IntPtr user_data)
        {
            Console.WriteLine("HandleGroupJoinCallBack");
        }


        /// <summary>
        /// 设置群资料
        /// </summary>
        /// <param name="groupID"></param>
        /// <param name="models"></param>
        /// <param name="cmd"></param>
        /// <returns></returns>
        public DoTIMResult TIMGroupSet(string groupID, List<TIMSetGroupInfo> models, TimAsyncCommand cmd)
        {
            IntPtr user_data = new IntPtr(cmd.Id);
            string str = JsonConvert.SerializeObject(models);
            byte[] strBytes = System.Text.Encoding.UTF8.GetBytes(str);
            IntPtr unManagedPointer = Marshal.AllocHGlobal(strBytes.Length + 1);
            Marshal.Copy(strBytes, 0, unManagedPointer, strBytes.Length);
            Marshal.WriteByte(unManagedPointer, strBytes.Length, 0);
            int result = NativeTIm.TIMGroupSetGroupAttributes(groupID, unManagedPointer, tIMGroupSetCallbackDelegatePtr, user_data);
            Marshal.FreeHGlobal(unManagedPointer);
            return GetTIMResult<TIMResult>(result);
        }

        /// <summary>
        /// On success the decoded payload is passed to SetGroupAttribute as a raw string.
        /// </summary>
        private void HandleTIMGroupSetCallback(uint code, string desc, IntPtr jsonParams, IntPtr user_data)
        {
            int commandId = (int)user_data;
            if (code == (uint)TIMResult.ERR_SUCC)
            {
                string groupMemberInfos = MarshalNativeToManaged(jsonParams);
                tIMEventCallback?.SetGroupAttribute(groupMemberInfos, commandId);
            }
            else
            {
                tIMEventCallback?.OnTimCallFailed(code, desc, commandId);
            }
        }


        /// <summary>
        /// 获取群成员列表
        /// </summary>
        /// <returns></returns>
        public DoTIMResult TIMGroupGetMemberInfoList(GroupMemberInfoList model, TimAsyncCommand cmd)
        {
            try
            {
                IntPtr user_data = new IntPtr(cmd.Id);
                var str = JsonConvert.SerializeObject(model);
                byte[] strBytes = System.Text.Encoding.UTF8.GetBytes(str);
                IntPtr unManagedPointer = Marshal.AllocHGlobal(strBytes.Length + 1);
                Marshal.Copy(strBytes, 0, unManagedPointer, strBytes.Length);
                Marshal.WriteByte(unManagedPointer, strBytes.Length, 0);
                int result = NativeTIm.TIMGroupGetMemberInfoList(unManagedPointer, tIMGroupGetMemberInfoListCallbackDelegatePtr, user_data);
                Marshal.FreeHGlobal(unManagedPointer);
                return GetTIMResult<TIMResult>(result);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                // Any exception while building or sending the request is traced and reported as
                // code 0 with an empty message.
                return new DoTIMResult(0, "");

            }

        }

        /// <summary>
        /// Traces every code it receives, then forwards either the raw member JSON or the failure.
        /// </summary>
        private void HandleTIMGroupGetMemberInfoListCallback(uint code, string desc, IntPtr jsonParams, IntPtr user_data)
        {
            Trace.WriteLine($"HandleTIMGroupGetMemberInfoListCallbace={code}");
            int commandId = (int)user_data;
            
            if (code == (uint)TIMResult.ERR_SUCC)
            {
                string groupMemberInfos = MarshalNativeToManaged(jsonParams);
                tIMEventCallback?.GetGroupMemberList(groupMemberInfos, commandId);
            }
            else
            {
                tIMEventCallback?.OnTimCallFailed(code, desc, commandId);
            }
        }

        /// <summary>
        /// Uses the separate shared field tIMCommCallbackDelegatePtr, whose handlers take the
        /// payload as a pointer; any exception yields code 0 and an empty message.
        /// </summary>
        public DoTIMResult TIMGroupModifyGroupInfo(object model, TimAsyncCommand cmd)
        {
            try
            {
                tIMCommCallbackDelegatePtr = HandleTIMGroupModifyGroupInfo;
                IntPtr user_data = new IntPtr(cmd.Id);
                var str = JsonConvert.SerializeObject(model);
                byte[] strBytes = System.Text.Encoding.UTF8.GetBytes(str);
                IntPtr unManagedPointer = Marshal.AllocHGlobal(strBytes.Length + 1);
                Marshal.Copy(strBytes, 0, unManagedPointer, strBytes.Length);
                Marshal.WriteByte(unManagedPointer, strBytes.Length, 0);
                int result = NativeTIm.TIMGroupModifyGroupInfo(unManagedPointer, tIMCommCallbackDelegatePtr, user_data);
                Marshal.FreeHGlobal(unManagedPointer);
                return GetTIMResult<TIMResult>(result);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                return new DoTIMResult(0, "");
            }

        }

        /// <summary>
        /// On success the decoded payload is forwarded unparsed together with the command id.
        /// </summary>
        private void HandleTIMGroupModifyGroupInfo(uint code, string desc, IntPtr jsonParams, IntPtr user_data)
        {
            int commandId = (int)user_data;
            if (code == (uint)TIMResult.ERR_SUCC)
            {
                string groupInfos = MarshalNativeToManaged(jsonParams);
                tIMEventCallback?.GroupModifyGroupInfo(groupInfos, commandId);
            }
            else
            {
                tIMEventCallback?.OnTimCallFailed(code, desc, commandId);
            }
        }

        #endregion
        #region Static Textensions
        /// <summary>
        /// Copies count bytes between arrays through pinned pointers after checking bounds; for
        /// example a 10-byte source with offset 4 and count 7 throws, because only 6 bytes remain.
        /// </summary>
        public static unsafe void Copy(Byte[] source, int sourceOffset,
                   byte[] target, int targetOffset, int count)
        {
            if ((source == null) || (target == null))
            {
                throw new System.ArgumentException("目标或源对象为空");
            }

            // Negative offsets or counts are rejected here, before any pointer arithmetic happens.
            if ((sourceOffset < 0) || (targetOffset < 0) || (count < 0))
            {
                throw new System.ArgumentException("目标或源对象大小为空");
            }

            if (((source.Length - sourceOffset) < count)
                || ((target.Length - targetOffset) < count))
            {
                throw new System.ArgumentException("目标或源对象大小不同");
            }

            // The following fixed statement pins the location of the source and 
            // target objects in physical memory.
            fixed (byte* pSource = source, pTarget = target)
            {
                byte* pS = pSource + sourceOffset;
                byte* pT = pTarget + targetOffset;

                // Byte-by-byte copy; count 0 copies nothing and returns without error.
                for (int idx = 0; idx < count; ++idx)
                {
                    *pT = *pS;
                    ++pT;
                    ++pS;
                }
            }
        }

        /// <summary>
        /// Decodes with the ANSI code page rather than UTF-8, unlike MarshalNativeToManaged.
        /// </summary>
        private static string PtrToString(IntPtr intPtr)
        {
            return Marshal.PtrToStringAnsi(intPtr);
        }

        /// <summary>
        /// Turns a null-terminated UTF-8 pointer into a string: IntPtr.Zero gives null and a
        /// leading zero byte gives "". For example, bytes 61 62 00 give size 2, copy 3 bytes, and
        /// return "ab".
        /// </summary>
        public string MarshalNativeToManaged(IntPtr pNativeData)
        {
            if (pNativeData == IntPtr.Zero)
            {
                return null;
            }
            //指针转byte
            var size = GetNativeDataSize(pNativeData);
            if (size == 0)
                return "";
            // Copies the terminator too, then removes every '\0' from the decoded text.
            byte[] bytes = new byte[size + 1];
            Marshal.Copy(pNativeData, bytes, 0, size + 1);
            return System.Text.Encoding.UTF8.GetString(bytes).Replace("\0", "");
        }

        /// <summary>
        /// Counts bytes up to the first zero byte; ReadByte returns an unsigned byte, so the test
        /// means non-zero, and UTF-8 multibyte bytes never stop the count early.
        /// </summary>
        public int GetNativeDataSize(IntPtr ptr)
        {
            int len = 0;
            while (Marshal.ReadByte(ptr, len) > 0)
                len++;
            return len;
        }

        #endregion
    }
}
