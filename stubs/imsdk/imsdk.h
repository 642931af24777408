/*
 * Stand-in for the Tencent IM SDK native library (imsdk.dll), built here as libimsdk.so.
 * This header lists the C functions the stand-in exports: the NativeTIm P/Invoke declarations
 * (src/Galvivel.Windows.TIMSdk/NativeTIm.cs, Cdecl, CharSet.Ansi) that the client calls.
 * Strings and JSON are UTF-8; C# byte[] JSON arrives without a terminating NUL, C# bool is a
 * 4-byte int, enums are int, C# long is int64_t. Callbacks have the C# delegate shapes and are
 * called later, in call order, on the stand-in's own worker thread.
 */
#ifndef IMSDK_STANDIN_H
#define IMSDK_STANDIN_H
#include <stdint.h>

#ifdef __cplusplus
extern "C" {
#endif

#define TIM_API __attribute__((visibility("default")))

/* (uint code, string desc, string|IntPtr json, IntPtr user_data) */
typedef void (*TIMCommCallback)(uint32_t code, const char* desc, const char* json_params, const void* user_data);
/* the two delegates whose user_data is a C# int: send-message and get-user-profile-list */
typedef void (*TIMCommCallbackIntData)(uint32_t code, const char* desc, const char* json_params, int32_t user_data);
/* listeners of the shape (IntPtr json, IntPtr user_data) */
typedef void (*TIMJsonCallback)(const char* json, const void* user_data);
typedef void (*TIMConvEventCallback)(int32_t conv_event, const char* json_conv_array, const void* user_data);
typedef void (*TIMNetworkStatusCallback)(int32_t status, int32_t code, const char* desc, const void* user_data);
typedef void (*TIMKickedOfflineCallback)(const void* user_data);
typedef void (*TIMMsgElemUploadProgressCallback)(const char* json_msg, uint32_t index, uint32_t cur_size,
                                                 uint32_t total_size, const void* user_data);

/* listener registrars */
TIM_API void TIMAddRecvNewMsgCallback(TIMJsonCallback cb, const void* user_data);
TIM_API void TIMSetMsgReadedReceiptCallback(TIMJsonCallback cb, const void* user_data);
TIM_API void TIMSetMsgRevokeCallback(TIMJsonCallback cb, const void* user_data);
TIM_API void TIMSetMsgElemUploadProgressCallback(TIMMsgElemUploadProgressCallback cb, const void* user_data);
TIM_API void TIMSetGroupTipsEventCallback(TIMJsonCallback cb, const void* user_data);
TIM_API void TIMSetConvEventCallback(TIMConvEventCallback cb, const void* user_data);
TIM_API void TIMSetKickedOfflineCallback(TIMKickedOfflineCallback cb, const void* user_data);
TIM_API void TIMSetNetworkStatusListenerCallback(TIMNetworkStatusCallback cb, const void* user_data);
TIM_API void TIMSetUserSigExpiredCallback(TIMJsonCallback cb, const void* user_data);
TIM_API void TIMSetOnAddFriendCallback(TIMJsonCallback cb, const void* user_data);
TIM_API void TIMSetOnDeleteFriendCallback(TIMJsonCallback cb, const void* user_data);
TIM_API void TIMSetUpdateFriendProfileCallback(TIMJsonCallback cb, const void* user_data);
TIM_API void TIMSetFriendAddRequestCallback(TIMJsonCallback cb, const void* user_data);
TIM_API void TIMSetMsgUpdateCallback(TIMJsonCallback cb, const void* user_data);
TIM_API void TIMSetConvTotalUnreadMessageCountChangedCallback(TIMJsonCallback cb, const void* user_data);

/* SDK, login */
TIM_API int TIMInit(int64_t sdk_app_id, const char* json_sdk_config);
TIM_API int TIMUninit(void);
TIM_API const char* TIMGetSDKVersion(void);
TIM_API int TIMSetConfig(const char* json_config, TIMCommCallback cb, const void* user_data);
TIM_API int TIMLogin(const char* user_id, const char* user_sig, TIMCommCallback cb, const void* user_data);
TIM_API int TIMLogout(TIMCommCallback cb, const void* user_data);
TIM_API int TIMGetLoginStatus(void);

/* conversations */
TIM_API int TIMConvCreate(const char* conv_id, int32_t conv_type, TIMCommCallback cb, const void* user_data);
TIM_API int TIMConvDelete(const char* conv_id, int32_t conv_type, TIMCommCallback cb, const void* user_data);
TIM_API int TIMConvGetConvList(TIMCommCallback cb, const void* user_data);
TIM_API int TIMConvPinConversation(const char* conv_id, int32_t conv_type, int32_t is_pinned, TIMCommCallback cb,
                                   const void* user_data);
TIM_API int TIMConvCleanConversationUnreadMessageCount(const char* conversation_id, uint32_t clean_timestamp,
                                                       uint32_t clean_sequence, TIMCommCallback cb,
                                                       const void* user_data);

/* messages */
TIM_API int TIMMsgSendNewMsg(const char* conv_id, int32_t conv_type, const char* json_msg_param,
                             TIMCommCallbackIntData cb, int32_t user_data);
TIM_API int TIMMsgReportReaded(const char* conv_id, int32_t conv_type, const char* json_msg_param, TIMCommCallback cb,
                               const void* user_data);
TIM_API int TIMMsgMarkAllMessageAsRead(TIMCommCallback cb, const void* user_data);
TIM_API int TIMMsgGetMsgList(const char* conv_id, int32_t conv_type, const char* json_get_msg_param,
                             TIMCommCallback cb, const void* user_data);
TIM_API int TIMMsgListDelete(const char* conv_id, int32_t conv_type, const char* json_msg_array, TIMCommCallback cb,
                             const void* user_data);
TIM_API int TIMMsgDownloadElemToPath(const char* json_download_elem_param, const char* path, TIMCommCallback cb,
                                     const void* user_data);
TIM_API int TIMMsgSetC2CReceiveMessageOpt(const char* json_identifier_array, int32_t opt, TIMCommCallback cb,
                                          const void* user_data);
TIM_API int TIMMsgSetGroupReceiveMessageOpt(const char* group_id, int32_t opt, TIMCommCallback cb,
                                            const void* user_data);

/* groups */
TIM_API int TIMGroupCreate(const char* json_group_create_param, TIMCommCallback cb, const void* user_data);
TIM_API int TIMGroupJoin(const char* group_id, const char* hello_msg, TIMCommCallback cb, const void* user_data);
TIM_API int TIMGroupQuit(const char* group_id, TIMCommCallback cb, const void* user_data);
TIM_API int TIMGroupInviteMember(const char* json_group_invite_param, TIMCommCallback cb, const void* user_data);
TIM_API int TIMGroupDeleteMember(const char* json_group_delete_param, TIMCommCallback cb, const void* user_data);
TIM_API int TIMGroupGetJoinedGroupList(TIMCommCallback cb, const void* user_data);
TIM_API int TIMGroupGetGroupInfoList(const char* json_group_getinfo_param, TIMCommCallback cb, const void* user_data);
TIM_API int TIMGroupModifyGroupInfo(const char* json_group_modifyinfo_param, TIMCommCallback cb,
                                    const void* user_data);
TIM_API int TIMGroupGetMemberInfoList(const char* json_group_getmeminfos_param, TIMCommCallback cb,
                                      const void* user_data);
TIM_API int TIMGroupSetGroupAttributes(const char* group_id, const char* json_group_attributes, TIMCommCallback cb,
                                       const void* user_data);

/* profiles, friendship */
TIM_API int TIMProfileGetUserProfileList(const char* json_get_user_profile_list_param, TIMCommCallbackIntData cb,
                                         const void* user_data);
TIM_API int TIMProfileModifySelfUserProfile(const char* json_modify_self_user_profile_param, TIMCommCallback cb,
                                            const void* user_data);
TIM_API int TIMFriendshipGetFriendProfileList(TIMCommCallback cb, const void* user_data);
TIM_API int TIMFriendshipAddFriend(const char* json_add_friend_param, TIMCommCallback cb, const void* user_data);
TIM_API int TIMFriendshipHandleFriendAddRequest(const char* json_handle_friend_add_param, TIMCommCallback cb,
                                                const void* user_data);
TIM_API int TIMFriendshipModifyFriendProfile(const char* json_modify_friend_info_param, TIMCommCallback cb,
                                             const void* user_data);
TIM_API int TIMFriendshipDeleteFriend(const char* json_delete_friend_param, TIMCommCallback cb,
                                      const void* user_data);
TIM_API int TIMFriendshipGetPendencyList(const char* json_get_pendency_list_param, TIMCommCallback cb,
                                         const void* user_data);

#ifdef __cplusplus
}
#endif
#endif
