using System;
using System.Runtime.InteropServices;
using Galvivel.Windows.TIMSdk.TIMEnum;

namespace Galvivel.Windows.TIMSdk
{
    /// <summary>
    /// 在这里申明TIM相关的C接口的Native代码
    /// </summary>
    public class NativeTIm
    {
        #region IM回调
        /// <summary>
        /// 在 TIMInit 之后，您可以设置新消息回调，即接收来自其他用户的聊天消息或自己其他端同步过来的消息时，SDK 会主动回调该接口对象
        /// </summary>
        /// <param name="cb"></param>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void TIMAddRecvNewMsgCallback(TIMRecvNewMsgCallbackDelegate cb, IntPtr user_data);


        /// <summary>
        /// C 接口 - 移除新消息回调
        /// </summary>
        /// <param name="cb"></param>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void TIMRemoveRecvNewMsgCallback(TIMRecvNewMsgCallbackDelegate cb);


        /// <summary>
        /// C 接口 - 设置消息已读回执回调
        /// </summary>
        /// <param name="cb"></param>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void TIMSetMsgReadedReceiptCallback(TIMMsgReadedReceiptCallbackDelegate cb, IntPtr user_data);


        /// <summary>
        /// C 接口 - 设置消息撤回回调
        /// </summary>
        /// <param name="cb"></param>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void TIMSetMsgRevokeCallback(TIMMsgRevokeCallbackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 消息上传进度回调
        /// </summary>
        /// <param name="cb"></param>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void TIMSetMsgElemUploadProgressCallback(TIMMsgElemUploadProgressCallbackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 群 Tips 回调
        /// </summary>
        /// <param name="cb"></param>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void TIMSetGroupTipsEventCallback(TIMGroupTipsEventCallbackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 会话 Conversation 相关事件回调
        /// </summary>
        /// <param name="cb"></param>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void TIMSetConvEventCallback(TIMConvEventCallbackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 被踢下线回调
        /// </summary>
        /// <param name="cb"></param>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void TIMSetKickedOfflineCallback(TIMKickedOfflineCallbackDelegate cb, IntPtr user_data);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void TIMKickedOfflineCallbackDelegate( IntPtr user_data);

        /// <summary>
        /// C 接口 - SDK 网络连接状态变更回调
        /// </summary>
        /// <param name="cb"></param>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void TIMSetNetworkStatusListenerCallback(TIMNetworkStatusListenerCallbackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - UserSig 失效回调接口
        /// </summary>
        /// <param name="cb"></param>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void TIMSetUserSigExpiredCallback(TIMUserSigExpiredCallbackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口- 添加好友回调，主要用于多端同步
        /// </summary>
        /// <param name="cb"></param>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void TIMSetOnAddFriendCallback(TIMOnAddFriendCallbackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 删除好友回调，主要用于多端同步
        /// </summary>
        /// <param name="cb"></param>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void TIMSetOnDeleteFriendCallback(TIMOnDeleteFriendCallbackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 好友资料变更回调，主要用于多端同步
        /// </summary>
        /// <param name="cb"></param>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void TIMSetUpdateFriendProfileCallback(TIMUpdateFriendProfileCallbackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 好友申请回调，主要用于多端同步
        /// </summary>
        /// <param name="cb"></param>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void TIMSetFriendAddRequestCallback(TIMFriendAddRequestCallbackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 日志回调
        /// </summary>
        /// <param name="cb"></param>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void TIMSetLogCallback(TIMLogCallbackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 消息修改通知回调
        /// </summary>
        /// <param name="cb"></param>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void TIMSetMsgUpdateCallback(TIMMsgUpdateCallbackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 设置所有会话未读消息总数变更回调
        /// </summary>
        /// <param name="cb"></param>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void TIMSetConvTotalUnreadMessageCountChangedCallback(TIMConvTotalUnreadMessageCountChangedCallbackDelegate cb, IntPtr user_data);
        #endregion
        #region 接口定义

        /// <summary>
        /// C 接口 - 初始化 SDK
        /// </summary>
        /// <param name="sdk_app_id"></param>
        /// <param name="configSet"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMInit(Int64 sdk_app_id, IntPtr configSet);

        /// <summary>
        /// C 接口 - 反初始化 SDK
        /// </summary>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMUninit();

        /// <summary>
        ///C 接口 - 获取 SDK 版本号
        /// </summary>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern IntPtr TIMGetSDKVersion();

        /// <summary>
        /// C 接口 - 设置 SDK 配置
        /// </summary>
        /// <param name="json_config"></param>
        /// <param name="tIMCommCallbackDelegate"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMSetConfig(string json_config, TIMCommCallbackDelegate tIMCommCallbackDelegate, IntPtr user_data);

        /// <summary>
        /// C 接口 - 登录
        /// </summary>
        /// <param name="user_id"></param>
        /// <param name="user_sig"></param>
        /// <param name="tIMCommCallbackDelegate"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMLogin(string user_id, string user_sig, OnTIMLoginCallbackDelegate tIMCommCallbackDelegate, IntPtr user_data);

        /// <summary>
        /// C 接口 - 登出
        /// </summary>
        /// <param name="tIMCommCallbackDelegate"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMLogout(OnTIMLoginCallbackDelegate tIMCommCallbackDelegate, IntPtr user_data);

        /// <summary>
        /// C 接口 - 创建会话
        /// </summary>
        /// <param name="conv_id"></param>
        /// <param name="conv_type"></param>
        /// <param name="tIMCommCallbackDelegate"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMConvCreate(string conv_id, TIMConvType conv_type, TIMCommCallbackDelegate tIMCommCallbackDelegate, IntPtr user_data);

        /// <summary>
        /// C 接口 - 删除会话
        /// </summary>
        /// <param name="conv_id"></param>
        /// <param name="conv_type"></param>
        /// <param name="tIMCommCallbackDelegate"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMConvDelete(string conv_id, TIMConvType conv_type, TIMCommCallbackDelegate tIMCommCallbackDelegate, IntPtr user_data);

        /// <summary>
        /// C 接口 - 获取会话列表
        /// </summary>
        /// <param name="tIMCommCallbackDelegate"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMConvGetConvList(OnTIMConvGetLocalConvListCallBackDelegate onTIMConvGetLocalConvListCallBackDelegate, IntPtr user_data);

        /// <summary>
        /// C 接口 - 设置会话草稿
        /// </summary>
        /// <param name="conv_id"></param>
        /// <param name="conv_type"></param>
        /// <param name="json_draft_param"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMConvSetDraft(string conv_id, TIMConvType conv_type, string json_draft_param);

        /// <summary>
        /// C 接口 - 删除会话草稿
        /// </summary>
        /// <param name="conv_id"></param>
        /// <param name="conv_type"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMConvCancelDraft(string conv_id, TIMConvType conv_type);

        /// <summary>
        /// C 接口 - 发送消息
        /// </summary>
        /// <param name="conv_id"></param>
        /// <param name="conv_type"></param>
        /// <param name="json_msg_param"></param>
        /// <param name="tIMCommCallbackDelegate"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMMsgSendNewMsg(string conv_id, TIMConvType conv_type, byte[] json_msg_param, OnTIMMsgSendNewMsgCallBackDelegate tIMCommCallbackDelegate, int user_data);

        /// <summary>
        /// C 接口 - 发送已读回执
        /// </summary>
        /// <param name="conv_id"></param>
        /// <param name="conv_type"></param>
        /// <param name="json_msg_param"></param>
        /// <param name="tIMCommCallbackDelegate"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMMsgReportReaded(string conv_id, TIMConvType conv_type,string json_msg_param, OnTIMSendTIMMsgReportReadedDelegate tIMCommCallbackDelegate, IntPtr user_data);

        /// <summary>
        /// C 接口 - 撤回消息
        /// </summary>
        /// <param name="conv_id"></param>
        /// <param name="conv_type"></param>
        /// <param name="json_msg_param"></param>
        /// <param name="cb"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMMsgRevoke(string conv_id, TIMConvType conv_type, string json_msg_param, TIMCommCallbackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 根据消息定位信息列表检索消息
        /// </summary>
        /// <param name="conv_id"></param>
        /// <param name="conv_type"></param>
        /// <param name="json_msg_Locator_array"></param>
        /// <param name="cb"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMMsgFindByMsgLocatorList(string conv_id, TIMConvType conv_type, string json_msg_Locator_array, TIMCommCallbackDelegate cb, IntPtr user_data);

        /// <summary>
        ///  C 接口 - 导入消息列表
        /// </summary>
        /// <param name="conv_id"></param>
        /// <param name="conv_type"></param>
        /// <param name="json_msg_array"></param>
        /// <param name="cb"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMMsgImportMsgList(string conv_id, TIMConvType conv_type, string json_msg_array, TIMCommCallbackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 保存消息
        /// </summary>
        /// <param name="conv_id"></param>
        /// <param name="conv_type"></param>
        /// <param name="json_msg_param"></param>
        /// <param name="cb"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMMsgSaveMsg(string conv_id, TIMConvType conv_type, string json_msg_param, TIMCommCallbackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 获取消息列表
        /// </summary>
        /// <param name="conv_id"></param>
        /// <param name="conv_type"></param>
        /// <param name="json_get_msg_param"></param>
        /// <param name="cb"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMMsgGetMsgList(string conv_id, TIMConvType conv_type, byte[] json_get_msg_param, OnTIMMsgGetMsgListCallbackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 删除本地消息列表(非漫游场景, 已删除的消息不支持恢复)
        /// </summary>
        /// <param name="conv_id"></param>
        /// <param name="conv_type"></param>
        /// <param name="json_msgdel_param"></param>
        /// <param name="cb"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMMsgDelete(string conv_id, TIMConvType conv_type, IntPtr json_msgdel_param, TIMCommCallbackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 删除消息
        /// </summary>
        /// <param name="conv_id"></param>
        /// <param name="conv_type"></param>
        /// <param name="json_msgdel_param"></param>
        /// <param name="cb"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMMsgListDelete(string conv_id, TIMConvType conv_type, IntPtr json_msgdel_param, TIMCommCallbackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 下载消息内文件、图片、视频等
        /// </summary>
        /// <param name="json_download_elem_param"></param>
        /// <param name="path"></param>
        /// <param name="cb"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMMsgDownloadElemToPath(byte[] json_download_elem_param, byte[] path, OnTIMMsgDownloadElemToPathCallbackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 群发消息
        /// </summary>
        /// <param name="json_batch_send_param"></param>
        /// <param name="cb"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMMsgBatchSend(string json_batch_send_param, TIMCommCallbackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 创建群组
        /// </summary>
        /// <param name="json_group_create_param"></param>
        /// <param name="cb"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMGroupCreate(IntPtr json_group_create_param, TIMGroupCreateCallbackDelegatePtr cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 解散群组
        /// </summary>
        /// <param name="group_id"></param>
        /// <param name="cb"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMGroupDelete(string group_id, TIMCommCallbackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 加入群组:该接口支持在群被禁言、全员禁言情况下加入，但在群组被封情况下不能进群
        /// </summary>
        /// <param name="group_id"></param>
        /// <param name="hello_msg"></param>
        /// <param name="cb"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMGroupJoin(string group_id, string hello_msg, TIMCommCallbackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 退出群组:退群接口支持在群被禁言情况下使用，不支持在全员禁言或群组整体被封禁情况下使用
        /// </summary>
        /// <param name="group_id"></param>
        /// <param name="cb"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMGroupQuit(string group_id, TIMCommCallbackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 邀请用户加入群组
        /// </summary>
        /// <param name="json_group_invite_param"></param>
        /// <param name="cb"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMGroupInviteMember(string json_group_invite_param, TIMCommCallbackDelegate cb, IntPtr user_data);


        /// <summary>
        /// C 接口 - 踢除群组成员
        /// </summary>
        /// <param name="json_group_delete_param"></param>
        /// <param name="cb"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMGroupDeleteMember(string json_group_delete_param, TIMCommCallbackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 获取加入了的群组列表单个群组的详细信息(分组列表)
        /// </summary>
        /// <param name="cb"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMGroupGetJoinedGroupList(TIMCommCallbackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 获取群详细资料(包括群成员)
        /// </summary>
        /// <param name="json_group_getinfo_param"></param>
        /// <param name="cb"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMGroupGetGroupInfoList(string json_group_getinfo_param, TIMGroupGetGroupInfoListCallbackDelegatePtr cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 修改加入了的群组资料
        /// </summary>
        /// <param name="json_group_modifyinfo_param"></param>
        /// <param name="cb"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMGroupModifyGroupInfo(IntPtr json_group_modifyinfo_param, TIMCommCallbackDelegatePtr cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 获取群成员资料
        /// </summary>
        /// <param name="json_group_getmeminfos_param"></param>
        /// <param name="cb"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMGroupGetMemberInfoList(IntPtr json_group_getmeminfos_param, TIMGroupGetMemberInfoListCallbackDelegatePtr cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 修改群成员资料 - 接口支持在群被禁言情况下使用，不支持在全员禁言情况下使用
        /// </summary>
        /// <param name="json_group_modifymeminfo_param"></param>
        /// <param name="cb"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMGroupModifyMemberInfo(string json_group_modifymeminfo_param, TIMCommCallbackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 获取群处理列表
        /// </summary>
        /// <param name="json_group_getpendency_list_param"></param>
        /// <param name="cb"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMGroupGetPendencyList(string json_group_getpendency_list_param, TIMCommCallbackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 上报群处理列表已读时间
        /// </summary>
        /// <param name="time_stamp"></param>
        /// <param name="cb"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMGroupReportPendencyReaded(uint time_stamp, TIMCommCallbackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 处理群请求
        /// </summary>
        /// <param name="json_group_handle_pendency_param"></param>
        /// <param name="cb"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMGroupHandlePendency(string json_group_handle_pendency_param, TIMCommCallbackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 设置群自定义字段
        /// </summary>
        /// <param name="groupid"></param>
        /// <param name="json_group_attributes"></param>
        /// <param name="cb"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMGroupSetGroupAttributes(string groupid, IntPtr json_group_attributes, TIMGroupSetCallbackDelegatePtr cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 获取其他人的资料
        /// </summary>
        /// <param name="json_get_user_profile_list_param"></param>
        /// <param name="cb"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMProfileGetUserProfileList(byte[] json_get_user_profile_list_param, OnTIMProfileGetUserProfileListCallBackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 设置自己的资料
        /// </summary>
        /// <param name="json_modify_self_user_profile_param"></param>
        /// <param name="cb"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMProfileModifySelfUserProfile(string json_modify_self_user_profile_param, OnTIMProfileModifySelfUserProfileCallBackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 获取好友资料列表
        /// </summary>
        /// <param name="cb"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMFriendshipGetFriendProfileList(OnTIMFriendshipGetFriendProfileListCallBackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 添加好友
        /// </summary>
        /// <param name="json_add_friend_param"></param>
        /// <param name="cb"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMFriendshipAddFriend(byte[] json_add_friend_param, OnTIMFriendshipAddFriendCallBackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 处理好友请求
        /// </summary>
        /// <param name="json_handle_friend_add_param"></param>
        /// <param name="cb"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMFriendshipHandleFriendAddRequest(byte[] json_handle_friend_add_param, TIMCommCallbackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 修改好友资料
        /// </summary>
        /// <param name="json_modify_friend_info_param"></param>
        /// <param name="cb"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMFriendshipModifyFriendProfile(byte[] json_modify_friend_info_param, OnTIMFriendshipModifyFriendProfileCallBackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 删除好友
        /// </summary>
        /// <param name="json_delete_friend_param"></param>
        /// <param name="cb"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMFriendshipDeleteFriend(byte[] json_delete_friend_param, TIMCommCallbackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 检测好友类型
        /// </summary>
        /// <param name="json_check_friend_list_param"></param>
        /// <param name="cb"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMFriendshipCheckFriendType(string json_check_friend_list_param, TIMCommCallbackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 创建自定义分组
        /// </summary>
        /// <param name="json_create_friend_group_param"></param>
        /// <param name="cb"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMFriendshipCreateFriendGroup(string json_create_friend_group_param, TIMCommCallbackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 获取自定义分组列表
        /// </summary>
        /// <param name="json_get_friend_group_list_param"></param>
        /// <param name="cb"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMFriendshipGetFriendGroupList(string json_get_friend_group_list_param, TIMCommCallbackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 修改自定义分组
        /// </summary>
        /// <param name="json_modify_friend_group_param"></param>
        /// <param name="cb"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMFriendshipModifyFriendGroup(string json_modify_friend_group_param, TIMCommCallbackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 删除自定义分组
        /// </summary>
        /// <param name="json_delete_friend_group_param"></param>
        /// <param name="cb"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMFriendshipDeleteFriendGroup(string json_delete_friend_group_param, TIMCommCallbackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 拉黑好友
        /// </summary>
        /// <param name="json_add_to_blacklist_param"></param>
        /// <param name="cb"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMFriendshipAddToBlackList(string json_add_to_blacklist_param, TIMCommCallbackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 获取黑名单列表
        /// </summary>
        /// <param name="cb"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMFriendshipGetBlackList(TIMCommCallbackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 黑名单列表删除好友
        /// </summary>
        /// <param name="json_delete_from_blacklist_param"></param>
        /// <param name="cb"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMFriendshipDeleteFromBlackList(string json_delete_from_blacklist_param, TIMCommCallbackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 拉取好友申请列表
        /// </summary>
        /// <param name="json_get_pendency_list_param"></param>
        /// <param name="cb"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMFriendshipGetPendencyList(byte[] json_get_pendency_list_param, OnTIMFriendshipGetPendencyListCallBackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 删除好友申请列表
        /// </summary>
        /// <param name="json_delete_pendency_param"></param>
        /// <param name="cb"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMFriendshipDeletePendency(string json_delete_pendency_param, TIMCommCallbackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 上报好友未决已读
        /// </summary>
        /// <param name="time_stamp"></param>
        /// <param name="cb"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern int TIMFriendshipReportPendencyReaded(uint time_stamp, TIMCommCallbackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 获取登录状态
        /// </summary>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMGetLoginStatus();

        /// <summary>
        /// C 接口 - 置顶会话
        /// </summary>
        /// <param name="conv_id"></param>
        /// <param name="conv_type"></param>
        /// <param name="is_pinned"></param>
        /// <param name="tIMCommCallbackDelegate"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMConvPinConversation(string conv_id, TIMConvType conv_type, bool is_pinned, TIMCommCallbackDelegate tIMCommCallbackDelegate, IntPtr user_data);

        /// <summary>
        /// C 接口 - 设置 C2C 消息接收选项
        /// </summary>
        /// <param name="json_identifier_array"></param>
        /// <param name="opt"></param>
        /// <param name="cb"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMMsgSetC2CReceiveMessageOpt(string json_identifier_array, TIMReceiveMessageOpt opt, TIMCommCallbackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 设置群聊消息接收选项
        /// </summary>
        /// <param name="group_id"></param>
        /// <param name="opt"></param>
        /// <param name="cb"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMMsgSetGroupReceiveMessageOpt(string group_id, TIMReceiveMessageOpt opt, TIMCommCallbackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 清空会话低于设置时间的未读
        /// </summary>
        /// <param name="conversation_id"></param>
        /// <param name="clean_timestamp"></param>
        /// <param name="clean_sequence"></param>
        /// <param name="cb"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMConvCleanConversationUnreadMessageCount(string conversation_id, uint clean_timestamp, uint clean_sequence, TIMCommCallbackDelegate cb, IntPtr user_data);

        /// <summary>
        /// C 接口 - 消息标记已读
        /// </summary>
        /// <param name="cb"></param>
        /// <param name="user_data"></param>
        /// <returns></returns>
        [DllImport(TIM_SDK_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int TIMMsgMarkAllMessageAsRead(TIMCommCallbackDelegate cb, IntPtr user_data);


        #endregion
        const string TIM_SDK_PATH = @"TIMSDK\\imsdk.dll";

        /// <summary>
        /// 公共回调
        /// </summary>
        /// <param name="code"></param>
        /// <param name="desc"></param>
        /// <param name="json_params"></param>
        /// <param name="user_data"></param>
       
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void TIMCommCallbackDelegate(UInt32 code, string desc, string json_params, IntPtr user_data);

        public static TIMCommCallbackDelegate tIMCommCallbackDelegate { get => _tIMCommCallbackDelegate; set => _tIMCommCallbackDelegate = Alive(value); }
        private static TIMCommCallbackDelegate _tIMCommCallbackDelegate;

        /// <summary>
        /// 交给SDK的异步回调委托在回调前不能被回收：同一处理方法只用一个委托实例并一直持有
        /// </summary>
        private static T Alive<T>(T callback) where T : Delegate
        {
            lock (aliveCallbacks)
            {
                if (callback == null)
                {
                    return null;
                }
                if (!aliveCallbacks.TryGetValue(callback, out var kept))
                {
                    aliveCallbacks[callback] = kept = callback;
                }
                return (T)kept;
            }
        }
        private static readonly System.Collections.Generic.Dictionary<Delegate, Delegate> aliveCallbacks = new System.Collections.Generic.Dictionary<Delegate, Delegate>();

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void TIMCommCallbackDelegatePtr(UInt32 code, string desc, IntPtr json_params, IntPtr user_data);

        public static TIMCommCallbackDelegatePtr tIMCommCallbackDelegatePtr { get => _tIMCommCallbackDelegatePtr; set => _tIMCommCallbackDelegatePtr = Alive(value); }
        private static TIMCommCallbackDelegatePtr _tIMCommCallbackDelegatePtr;


        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void TIMGroupCreateCallbackDelegatePtr(UInt32 code, string desc, IntPtr json_params, IntPtr user_data);

        public static TIMGroupCreateCallbackDelegatePtr tIMGroupCreateCallabckDelegatePtr { get; set; }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void TIMGroupGetGroupInfoListCallbackDelegatePtr(UInt32 code, string desc, IntPtr json_params, IntPtr user_data);

        public static TIMGroupGetGroupInfoListCallbackDelegatePtr tIMGroupGetGroupInfoListCallbackDelegatePtr { get; set; }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void TIMGroupSetCallbackDelegatePtr(UInt32 code, string desc, IntPtr json_params, IntPtr user_data);
        public static TIMGroupSetCallbackDelegatePtr tIMGroupSetCallbackDelegatePtr { get; set; }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void TIMGroupGetMemberInfoListCallbackDelegatePtr(UInt32 code, string desc, IntPtr json_params, IntPtr user_data);

        public static TIMGroupGetMemberInfoListCallbackDelegatePtr tIMGroupGetMemberInfoListCallbackDelegatePtr { get; set; }

        /// <summary>
        /// C 接口 - 登录
        /// </summary>
        /// <param name="code"></param>
        /// <param name="desc"></param>
        /// <param name="json_params"></param>
        /// <param name="user_data"></param>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void OnTIMLoginCallbackDelegate(UInt32 code, string desc, string json_params, IntPtr user_data);

        public static OnTIMLoginCallbackDelegate onTIMLoginCallbackDelegate { get; set; }

        /// <summary>
        /// C 接口 - 发送消息已读回流
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void OnTIMSendTIMMsgReportReadedDelegate(uint code, string desc, IntPtr json_params, IntPtr user_data);

        public static OnTIMSendTIMMsgReportReadedDelegate onTIMSendTIMMsgReportReadedDelegate { get; set; }

        /// <summary>
        /// C 接口 - 添加好友回调，主要用于多端同步
        /// </summary>
        /// <param name="json_identifier_array"></param>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void TIMOnAddFriendCallbackDelegate(IntPtr json_identifier_array, IntPtr user_data);
        public static TIMOnAddFriendCallbackDelegate tIMOnAddFriendCallbackDelegate { get; set; }

        /// <summary>
        /// C 接口 - 获取好友资料列表
        /// </summary>
        /// <param name="code"></param>
        /// <param name="desc"></param>
        /// <param name="json_params"></param>
        /// <param name="user_data"></param>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void OnTIMFriendshipGetFriendProfileListCallBackDelegate(uint code, string desc, IntPtr json_params, IntPtr user_data);

        public static OnTIMFriendshipGetFriendProfileListCallBackDelegate onTIMFriendshipGetFriendProfileListCallBackDelegate { get; set; }

        /// <summary>
        /// C 接口 - 获取会话列表
        /// </summary>
        /// <param name="code"></param>
        /// <param name="desc"></param>
        /// <param name="json_params"></param>
        /// <param name="user_data"></param>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void OnTIMConvGetLocalConvListCallBackDelegate(uint code, string desc, IntPtr json_params, IntPtr user_data);

        public static OnTIMConvGetLocalConvListCallBackDelegate onTIMConvGetLocalConvListCallBackDelegate { get; set; }


        /// <summary>
        /// C 接口 - 获取其他人的资料
        /// </summary>
        /// <param name="code"></param>
        /// <param name="desc"></param>
        /// <param name="json_params"></param>
        /// <param name="user_data"></param>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void OnTIMProfileGetUserProfileListCallBackDelegate(uint code, string desc, IntPtr json_params, int user_data);

        public static OnTIMProfileGetUserProfileListCallBackDelegate onTIMProfileGetUserProfileListCallBackDelegate { get; set; }

        /// <summary>
        /// setFriendSelfProfile回调
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void OnTIMProfileModifySelfUserProfileCallBackDelegate(uint code, string desc, IntPtr json_params, IntPtr user_data);
        public static OnTIMProfileModifySelfUserProfileCallBackDelegate onTIMProfileModifySelfUserProfileCallBackDelegate { get; set; }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void OnTIMFriendshipModifyFriendProfileCallBackDelegate(uint code, string desc, string json_params, IntPtr user_data);

        public static OnTIMFriendshipModifyFriendProfileCallBackDelegate onTIMFriendshipModifyFriendProfileCallBackDelegate { get; set; }

        /// <summary>
        /// 发送消息回调
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void OnTIMMsgSendNewMsgCallBackDelegate(uint code, string desc, IntPtr json_params, int user_data);

        public static OnTIMMsgSendNewMsgCallBackDelegate onTIMMsgSendNewMsgCallBackDelegate { get; set; }


        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void OnTIMFriendshipGetPendencyListCallBackDelegate(uint code, string desc, IntPtr json_params, IntPtr user_data);

        public static OnTIMFriendshipGetPendencyListCallBackDelegate onTIMFriendshipGetPendencyListCallBackDelegate { get; set; }


        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void OnTIMFriendshipAddFriendCallBackDelegate(uint code, string desc, IntPtr json_params, IntPtr user_data);

        public static OnTIMFriendshipAddFriendCallBackDelegate onTIMFriendshipAddFriendCallBackDelegate { get; set; }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void OnTIMMsgGetMsgListCallbackDelegate(uint code, string desc, IntPtr json_params, IntPtr user_data);

        public static OnTIMMsgGetMsgListCallbackDelegate onTIMMsgGetMsgListCallbackDelegate { get; set; }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void OnTIMMsgDownloadElemToPathCallbackDelegate(uint code, string desc, IntPtr json_params, IntPtr user_data);

        public static OnTIMMsgDownloadElemToPathCallbackDelegate onTIMMsgDownloadElemToPathCallbackDelegate { get; set; }


        /// <summary>
        /// C 接口 - 接收新消息回调
        /// </summary>
        /// <param name="json_msg_array"></param>
        /// <param name="user_data"></param>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void TIMRecvNewMsgCallbackDelegate(IntPtr json_msg_array, IntPtr user_data);
        public static TIMRecvNewMsgCallbackDelegate tIMRecvNewMsgCallbackDelegate { get; set; }

        /// <summary>
        /// C 接口 - 移除新消息回调
        /// </summary>
        /// <param name="json_msg_array"></param>
        /// <param name="user_data"></param>

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void TIMRemoveRecvNewMsgCallbackDelegate(IntPtr json_msg_array, IntPtr user_data);
        public static TIMRemoveRecvNewMsgCallbackDelegate tIMRemoveRecvNewMsgCallbackDelegate { get; set; }


        /// <summary>
        /// C 接口 - 消息已读回调
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void TIMMsgReadedReceiptCallbackDelegate(IntPtr json_msg_read_receipt_array, IntPtr user_data);
        public static TIMMsgReadedReceiptCallbackDelegate tIMMsgReadedReceiptCallbackDelegate { get; set; }

        /// <summary>
        /// C 接口 - 消息撤回回调
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void TIMMsgRevokeCallbackDelegate(IntPtr json_msg_revoke_info_array, IntPtr user_data);
        public static TIMMsgRevokeCallbackDelegate tIMMsgRevokeCallbackDelegate { get; set; }

        /// <summary>
        /// C 接口 - 消息上传进度回调
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void TIMMsgElemUploadProgressCallbackDelegate(IntPtr json_msg, uint index, uint cur_size, uint total_size, IntPtr user_data);
        public static TIMMsgElemUploadProgressCallbackDelegate tIMMsgElemUploadProgressCallbackDelegate { get; set; }

        /// <summary>
        /// C 接口 - 群 Tips 回调
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void TIMGroupTipsEventCallbackDelegate(IntPtr json_group_tip_array, IntPtr user_data);
        public static TIMGroupTipsEventCallbackDelegate tIMGroupTipsEventCallbackDelegate { get; set; }

        /// <summary>
        /// C 接口 - 会话 Conversation 相关事件回调
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void TIMConvEventCallbackDelegate(TIMConvEvent tIMConvEvent, IntPtr json_conv_array, IntPtr user_data);
        public static TIMConvEventCallbackDelegate tIMConvEventCallbackDelegate { get; set; }

        /// <summary>
        /// C 接口 - SDK 网络连接状态变更回调
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void TIMNetworkStatusListenerCallbackDelegate(TIMNetworkStatus status, int code, string desc, IntPtr user_data);
        public static TIMNetworkStatusListenerCallbackDelegate tIMNetworkStatusListenerCallbackDelegate { get; set; }

        public static TIMKickedOfflineCallbackDelegate tIMKickedOfflineCallbackDelegate { get; set; }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void TIMUserSigExpiredCallbackDelegate(IntPtr json_identifier_array, IntPtr user_data);
        public static TIMUserSigExpiredCallbackDelegate tIMUserSigExpiredCallbackDelegate { get; set; }


        /// <summary>
        /// C 接口 - 删除好友回调，主要用于多端同步
        /// </summary>
        /// <param name="json_identifier_array"></param>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void TIMOnDeleteFriendCallbackDelegate(IntPtr json_identifier_array, IntPtr user_data);
        public static TIMOnDeleteFriendCallbackDelegate tIMOnDeleteFriendCallbackDelegate { get; set; }


        /// <summary>
        /// C 接口 - 好友资料变更回调，主要用于多端同步
        /// </summary>
        /// <param name="json_friend_profile_update_array"></param>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void TIMUpdateFriendProfileCallbackDelegate(IntPtr json_friend_profile_update_array, IntPtr user_data);
        public static TIMUpdateFriendProfileCallbackDelegate tIMUpdateFriendProfileCallbackDelegate { get; set; }

        /// <summary>
        /// C 接口 - 好友申请回调，主要用于多端同步
        /// </summary>
        /// <param name="json_friend_profile_update_array"></param>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void TIMFriendAddRequestCallbackDelegate(IntPtr json_friend_profile_update_array, IntPtr user_data);
        public static TIMFriendAddRequestCallbackDelegate tIMFriendAddRequestCallbackDelegate { get; set; }

        /// <summary>
        /// C 接口 - 日志回调
        /// </summary>
        /// <param name="tIMLogLevel"></param>
        /// <param name="log"></param>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void TIMLogCallbackDelegate(TIMLogLevel tIMLogLevel, string log, IntPtr user_data);
        public static TIMLogCallbackDelegate tIMLogCallbackDelegate { get; set; }

        /// <summary>
        /// C 接口 - 消息修改通知回调
        /// </summary>
        /// <param name="json_msg_array"></param>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void TIMMsgUpdateCallbackDelegate(IntPtr json_msg_array, IntPtr user_data);

        public static TIMMsgUpdateCallbackDelegate tIMMsgUpdateCallbackDelegate { get; set; }

        /// <summary>
        /// C 接口 - 设置所有会话未读消息总数变更回调
        /// </summary>
        /// <param name="json_msg_array"></param>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void TIMConvTotalUnreadMessageCountChangedCallbackDelegate(IntPtr json_msg_array, IntPtr user_data);

        public static TIMConvTotalUnreadMessageCountChangedCallbackDelegate tIMConvTotalUnreadMessageCountChangedCallbackDelegate { get; set; }


    }


}
