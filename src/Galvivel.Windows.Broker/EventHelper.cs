/*
 * Global static callback slots that other code sets and invokes to signal data changes, processor
 * status text, new sync tasks and server connection errors, shared across the whole process.
 */
using Galvivel.Windows.Broker.Models;
using System;

namespace Galvivel.Windows.Broker
{
   public class EventHelper
    {
        /// <summary>
        /// 数据变化通知
        /// </summary>
        public static Action<DataChangeNoticeModel,string> DataChangeNotice { get; set; }
        /// <summary>
        /// 处理机状态信息更新
        /// </summary>
        public static Action<string> ProcessChanged { get; set; }
        public static Action<BrokerSyncType> NewSyncTask { get; set; }
        /// <summary>
        /// 显示服务器连接失败
        /// </summary>
        public static Action<string> ShowNetworkError { get; set; }
    }
}
