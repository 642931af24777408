using System;

namespace Galvivel.Windows.Broker.TcpService
{
    /// <summary>
    /// 长连接数据包
    /// </summary>
    public interface IPackageInfo
    {
    }

    /// <summary>
    /// Broker长连接消息：LOGIN/PING 由客户端发出；PONG、DOWNLOAD_DATA_CHANGE_INFO_PARAM、NODE_DB_BACKUP_COMMAND、HANDLE_EXCEPTION 由服务端下发
    /// </summary>
    public class BrokerPackageModel : IPackageInfo
    {
        /// <summary>
        /// Handlers compare this as an exact, case-sensitive string. Values they don't know are
        /// ignored.
        /// </summary>
        public string commandType { get; set; }

        /// <summary>
        /// 登录token（vchfb/login 返回）
        /// </summary>
        public string token { get; set; }
    }

    /// <summary>
    /// Broker长连接事件
    /// </summary>
    public static class BrokerEvents
    {
        /// <summary>
        /// 收到服务端消息
        /// </summary>
        public static Action<BrokerPackageModel> ReceiveBrokerNotice { get; set; }
    }
}
