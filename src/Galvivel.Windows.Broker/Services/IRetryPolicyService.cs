using System;
using System.Threading.Tasks;

namespace Galvivel.Windows.Broker.Services
{
    /// <summary>
    /// 重试策略服务接口
    /// </summary>
    public interface IRetryPolicyService
    {
        /// <summary>
        /// 执行带重试的操作
        /// </summary>
        /// <typeparam name="T">返回类型</typeparam>
        /// <param name="operation">操作委托</param>
        /// <param name="maxRetries">最大重试次数</param>
        /// <param name="operationName">操作名称</param>
        /// <returns>操作结果</returns>
        Task<T> ExecuteWithRetryAsync<T>(Func<Task<T>> operation, int maxRetries = 3, string operationName = "");

        /// <summary>
        /// 执行带重试的操作（无返回值）
        /// </summary>
        /// <param name="operation">操作委托</param>
        /// <param name="maxRetries">最大重试次数</param>
        /// <param name="operationName">操作名称</param>
        /// <returns>是否成功</returns>
        Task<bool> ExecuteWithRetryAsync(Func<Task> operation, int maxRetries = 3, string operationName = "");

        /// <summary>
        /// 计算重试延迟时间
        /// </summary>
        /// <param name="retryCount">重试次数</param>
        /// <param name="baseDelayMs">基础延迟时间（毫秒）</param>
        /// <returns>延迟时间</returns>
        TimeSpan CalculateRetryDelay(int retryCount, int baseDelayMs = 1000);
    }
}
