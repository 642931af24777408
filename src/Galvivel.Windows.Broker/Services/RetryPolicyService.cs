/*
 * Retries an async operation after exceptions, doubling the delay each time up to 30 seconds. The
 * Func<Task> overload reuses the generic loop and turns a final failure into false.
 */
using Galvivel.Windows.Logger;
using System;
using System.Threading.Tasks;

namespace Galvivel.Windows.Broker.Services
{
    /// <summary>
    /// 重试策略：出现异常时按指数退避重试（1s、2s、4s…，最长30s）
    /// </summary>
    public class RetryPolicyService : IRetryPolicyService
    {
        private const int MaxDelayMs = 30000;

        public async Task<T> ExecuteWithRetryAsync<T>(Func<Task<T>> operation, int maxRetries = 3, string operationName = "")
        {
            for (int retry = 0; ; retry++)
            {
                try
                {
                    return await operation();
                }
                catch (Exception e) when (retry < maxRetries)
                {
                    GalvivelLogger.WriteLineAsync($"{operationName}第{retry + 1}次执行失败，稍后重试：{e.Message}");
                    await Task.Delay(CalculateRetryDelay(retry + 1));
                }
            }
        }

        public async Task<bool> ExecuteWithRetryAsync(Func<Task> operation, int maxRetries = 3, string operationName = "")
        {
            try
            {
                await ExecuteWithRetryAsync(async () => { await operation(); return true; }, maxRetries, operationName);
                return true;
            }
            catch (Exception e)
            {
                GalvivelLogger.WriteException(e);
                return false;
            }
        }

        public TimeSpan CalculateRetryDelay(int retryCount, int baseDelayMs = 1000)
        {
            // Example: retryCount 1, 2 and 3 give 1000, 2000 and 4000 ms; retryCount 6 would give
            // 32000 ms and is cut to 30000.
            var delay = baseDelayMs * Math.Pow(2, Math.Max(0, retryCount - 1));
            return TimeSpan.FromMilliseconds(Math.Min(delay, MaxDelayMs));
        }
    }
}
