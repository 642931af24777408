using System.Threading.Tasks;

namespace Galvivel.Windows.Broker.Services
{
    /// <summary>
    /// 同步调度器接口
    /// </summary>
    public interface ISyncScheduler
    {
        /// <summary>
        /// 启动同步调度
        /// </summary>
        Task StartAsync();

        /// <summary>
        /// 停止同步调度
        /// </summary>
        Task StopAsync();

        /// <summary>
        /// 暂停同步
        /// </summary>
        Task PauseAsync();

        /// <summary>
        /// 恢复同步
        /// </summary>
        Task ResumeAsync();

        /// <summary>
        /// 获取调度器状态
        /// </summary>
        SchedulerStatus GetStatus();
    }
}
