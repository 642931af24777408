using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Contract.Enums;
using Galvivel.Windows.Contract.Models;
using Galvivel.Windows.Models.ApiModels.AppClient;
using Galvivel.Windows.Models.Broadcast;
using Galvivel.Windows.Models.CloudConsultingRoom.AppNoticeWeb;
using Galvivel.Windows.Models.Common;
using System;
using System.Windows.Forms;

namespace Galvivel.Windows.Models.Event
{
    /// <summary>
    /// These are process-wide callback slots. Each one holds a single delegate. Assigning with =
    /// replaces any earlier handler, while += keeps both. An unassigned slot is null, so raise it
    /// with ?.Invoke. Nothing here synchronizes access or switches to the UI thread, so a handler
    /// runs on whichever thread raises it. WinForms handlers must Invoke before touching controls.
    /// The Func slots (GetLiveDefaultConfig, GetCameras, GetMics, SelectShareWindow) return a
    /// value. Calling one while it is null throws NullReferenceException. If several handlers are
    /// combined, only the last one's return value comes back. SelectShareWindow hands back a Task,
    /// so the nint is only available after it is awaited.
    /// </summary>
    public static class EventHelper
    {
        /// <summary>
        /// Has no summary. Like every slot here, a second assignment drops the first handler
        /// without any warning.
        /// </summary>
        public static Action<bool, string> LoginEvent { get; set; }

        /// <summary>
        /// 选择角色回调
        /// </summary>
        public static Action<bool, string, bool, Action> LoginSelectRoleEvent { get; set; }
        /// <summary>
        /// 关闭窗口-升级窗体
        /// </summary>
        public static Action KnownUpdateEvent { get; set; }

        /// <summary>
        /// 关闭窗体
        /// </summary>
        public static Action WindowClose { get; set; }

        /// <summary>
        /// 显示断网提示
        /// </summary>
        public static Action<string> ShowNetworkError { get; set; }

        /// <summary>
        /// 发起数据同步
        /// </summary>
        public static Action<BrokerSyncType> NewSyncTask { get; set; }
        /// <summary>
        /// 消息相关的数据同步
        /// </summary>
        public static Action NewMessageSyncTask { get; set; }


        /// <summary>
        /// Nginx 数据变更通知
        /// </summary>
        public static Action<DataChangeNoticeModel, string> DataChangeNotice { get; set; }
        /// <summary>
        /// 传染二维码登录
        /// </summary>
        public static Action<ApiResult<LoginInfoModel>> QrLogin { get; set; }
        /// <summary>
        /// 类似系统通知，接收来自栈顶的web页面发出的dataChange数据变更通知
        /// </summary>
        public static Action<object> ReceiveWebBaseDataChanged { get; set; }
        /// <summary>
        /// 用于显示进度的更新
        /// </summary>
        public static Action<string> ProcessChanged { get; set; }

        /// <summary>
        /// This slot is separate from ShowNetworkError, so raising one does not raise the other.
        /// </summary>
        public static Action<NetStausViewModel> NetStatusChanged { get; set; }

        /// <summary>
        /// 窗口状态变更
        /// </summary>
        public static Action<long, string> WindowStatusChange { get; set; }

        /// <summary>
        /// IM 视频通话
        /// </summary>
        public static Action<string, string> LrtcCallStatus { get; set; }
        /// <summary>
        /// IM 视频通话屏幕截图之前设置小窗口的显示状态
        /// </summary>
        public static Action<object> LrtcWindowStatus { get; set; }
        /// <summary>
        /// 收到连续问诊取消或者呼叫主医生通知
        /// </summary>
        public static Action<string, string> ReceiveImAssociateDoctorMessage { get; set; }
        /// <summary>
        /// 云文诊配置更新
        /// </summary>
        public static Action YunWenZhenPrescriptionRefresh { get; set; }
        /// <summary>收到im消息</summary>
        public static Action<string, string> ReceiveImInquiryMessage { get; set; }
        /// <summary>
        /// 病人挂断或医生主动挂断，关闭咨询房间---End
        /// </summary>
        public static Action<bool, string> EndInquiry { get; set; }
        /// <summary>
        /// 医生接诊
        /// </summary>
        public static Action AcceptInquiry { get; set; }
        /// <summary>
        /// close窗口自动挂断
        /// </summary>
        public static Action<string> CloseInquiryWindow { get; set; }
        /// <summary>
        /// 处方流转，继续下一个病人
        /// </summary>
        public static Action<bool> RemoteUserEnterRoom { get; set; }
        /// <summary>
        /// 跳转到主界面
        /// </summary>
        public static Action NagivateToMain { get; set; }
        /// <summary>
        /// 用于选择屏幕，并返回屏幕对应的参数——屏幕ID
        /// </summary>
        public static Func<Form, System.Threading.Tasks.Task<nint>> SelectShareWindow { get; set; }

        /// <summary>
        /// 栈顶的web离开广播室
        /// </summary>
        public static Action ExitBroadcastRoom { get; set; }


        /// <summary>
        /// 通知关闭视频窗口
        /// </summary>
        public static Action<bool> CloseVideoWindow { get; set; }
        /// <summary>
        /// 从广播室的角度，打开所有录播记录的弹窗
        /// </summary>
        public static Action<bool> OpenHistoryVideoList { get; set; }
        /// <summary>
        /// 获取当前广播室设置参数的接口
        /// </summary>
        public static Func<string, string, BroadcastSettings> GetLiveDefaultConfig { get; set; }


        /// <summary>
        /// 用于广播室用于选择屏幕
        /// </summary>
        public static Action<ShareScreenSetting> ShareScreen { get; set; }
        /// <summary>
        /// 设置填充模式
        /// </summary>
        public static Action<FillModeViewModel> SetVideoFillMode { get; set; }
        /// <summary>
        /// 美颜设置
        /// </summary>
        public static Action<SetBeautyStyleSetting> SetBeautyStyle { get; set; }
        /// <summary>
        /// 禁用本地音频
        /// </summary>
        public static Action<MuteAudioSetting> MuteLocalAudio { get; set; }
        /// <summary>
        /// 禁用本地视频
        /// </summary>
        public static Action<MuteVideoSetting> MuteLocalVideo { get; set; }
        /// <summary>
        /// 获取当前设备支持的摄像头列表
        /// </summary>
        public static Func<CurrentCameraDeviceViewModel> GetCameras { get; set; }
        /// <summary>
        /// 获取当前设备支持的麦克风列表
        /// </summary>
        public static Func<CurrentAudioDeviceViewModel> GetMics { get; set; }
        /// <summary>
        /// 更改服务端选中的摄像头和麦克风
        /// </summary>
        public static Action<LiveDevicesSelectedSetting> LiveDevicesSelected { get; set; }
        /// <summary>
        ///画质参数设置
        /// </summary>
        public static Action<VideoEncParamSetting> VideoEncParam { get; set; }
        /// <summary>
        ///PPT 模式更新
        /// </summary>
        public static Action<VideoQosPreferenceSetting> VideoQosPreference { get; set; }
        /// <summary>
        ///推流管理-切换隐私模式
        /// </summary>
        public static Action<LiveUpdateConfigSetting> UpdateConfigSetting { get; set; }
        /// <summary>
        /// 回调 Lrtc 的麦克风音量
        /// </summary>
        public static Action<AudioVolumeSetting> CurrentAudioVolume { get; set; }

        /// <summary>
        ///切换直播侧推荐人的视频显示区域
        /// </summary>
        public static Action<UpdateRemoteViewSetting> SwitchLiveUpdateRemoteStream { get; set; }
        /// <summary>
        /// 设置旁路直播，开启CDN推流
        /// </summary>
        public static Action<OpenCDNPublishingSetting> OpenCDNPublishing { get; set; }



        /// <summary>
        /// 发起连麦请求
        /// </summary>
        public static Action<StartLiveLinkSetting, string> StartLiveLink { get; set; }
        /// <summary>
        /// 连麦中的参与者主动放弃连麦的权限
        /// </summary>
        public static Action<IniveLiveLinkSetting, string> InviteLiveLink { get; set; }
        /// <summary>
        /// 处理连麦请求的回复
        /// </summary>
        public static Action<ResponseLiveLinkViewModel, string> ResponseLiveLink { get; set; }
        /// <summary>
        /// 推荐人踢出用户离开连麦
        /// </summary>
        public static Action<Broadcast.LiveLink.KickoutUserSettings, string> KickoutUser { get; set; }
        /// <summary>
        /// 栈顶的web向广播室发送的通知
        /// </summary>
        public static Action<object> BroadcastWindowEvent { get; set; }
        /// <summary>
        /// 保存文件--服务端所选摄像头或麦克风的ID
        /// </summary>
        public static Action<string, bool> SaveFile { get; set; }


        /// <summary>
        /// 刷新头像
        /// </summary>
        public static Action RefreshPortrait { get; set; }
        /// <summary>
        /// 打开图片或者视频的全屏展示，现在废弃
        /// </summary>
        public static Action<Form, string, decimal, System.Collections.Generic.List<string>> FullWindowShowMedia { get; set; }

        /// <summary>
        /// 用于WebSocket 链接超时使用，现在废弃
        /// </summary>
        public static Action CheckWebSocketRequestTimeout { get; set; }

        /// <summary>
        /// 修改侧边栏是否隐藏的状态码
        /// </summary>
        public static Action<bool> SidebarShowStatus { get; set; }


        /// <summary>
        /// 在新的tablie里打开第三方ISV
        /// </summary>
        public static Action<ProtalProductViewModel> OpenProductInNewTabItem { get; set; }
        /// <summary>
        /// 刷新tab item 样式
        /// </summary>
        public static Action RefreshTabItems { get; set; }
        /// <summary>
        /// 关闭所有tab item
        /// </summary>
        public static Action CloseAllTabItems { get; set; }

        /// <summary>
        /// 移除当前usercontrol
        /// </summary>
        public static Action RemoveUserControl { get; set; }

        /// <summary>
        /// 打开视频历史记录
        /// </summary>
        public static Action<System.Collections.Generic.List<ShortVideoPalyRecordViewModel>> OpenVideoHistoryRecord { get; set; }
        /// <summary>
        /// 重置密钥通知
        /// </summary>
        public static Action<bool> ReSetSecretKey { get; set; }
        /// <summary>
        /// 更新web-PC通讯公钥私钥对通知,(appClientId, socketId,tenantId)
        /// </summary>
        public static Action<string, string, string> NoticeVerifyHumanResult { get; set; }
        /// <summary>
        /// 定时器任务
        /// </summary>
        public static Action<string> TimerTaskAction { get; set; }


        /// <summary>
        /// Tim 登录通知(被其他终端踢下线)
        /// </summary>
        public static Action TimKickedOffline { get; set; }
    }
}
