/*
 * Mutable status holders. The sync service and the scheduler each keep one instance and return
 * that same object, so callers see later updates and can also change its properties.
 */
using System;

namespace Galvivel.Windows.Broker.Services
{
    /// <summary>
    /// 数据同步状态
    /// </summary>
    public class SyncStatus
    {
        public bool IsPaused { get; set; }

        public bool IsStopped { get; set; }

        /// <summary>
        /// 正在执行的同步操作，空闲时为空
        /// </summary>
        public string CurrentOperation { get; set; }

        public DateTime? LastSyncTime { get; set; }

        /// <summary>
        /// 待上报的数据变更条数
        /// </summary>
        public int PendingReportCount { get; set; }

        /// <summary>
        /// 待上报的入库失败条数
        /// </summary>
        public int PendingFailureCount { get; set; }
    }

    /// <summary>
    /// 同步调度器状态
    /// </summary>
    public class SchedulerStatus
    {
        public bool IsRunning { get; set; }

        public bool IsPaused { get; set; }

        /// <summary>
        /// 已执行的调度轮数
        /// </summary>
        public int RunCount { get; set; }

        public DateTime? LastRunTime { get; set; }

        /// <summary>
        /// StopAsync sets this to null; otherwise it holds the time the next round is due.
        /// </summary>
        public DateTime? NextRunTime { get; set; }
    }
}
