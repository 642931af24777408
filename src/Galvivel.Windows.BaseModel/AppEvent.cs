using System;

namespace Galvivel.Windows.BaseModel
{
    /// <summary>
    /// 应用级事件
    /// </summary>
    public static class AppEvent
    {
        /// <summary>
        /// 登录（登录类型、是否成功、消息）
        /// </summary>
        public static Action<int, bool, string> AppLogin { get; set; }
        /// <summary>
        /// 退出登录（是否重启）
        /// </summary>
        public static Action<bool> AppLogout { get; set; }
        /// <summary>
        /// These are plain delegate properties and stay null until assigned, so raise them with
        /// ?.Invoke. Using = replaces any earlier handler, while += chains another.
        /// </summary>
        public static Action AppExit { get; set; }
        public static Action AppRestart { get; set; }
        /// <summary>
        /// 重置通讯密钥
        /// </summary>
        public static Action<bool> ReSetSecretKey { get; set; }
        /// <summary>
        /// 高级消息（类型、内容、优先级）
        /// </summary>
        public static Action<string, string, string> AppAdvancedMessage { get; set; }
        /// <summary>
        /// 服务端推送给H5的消息
        /// </summary>
        public static Action<object> AppNoticeH5ServerMessage { get; set; }
    }
}
