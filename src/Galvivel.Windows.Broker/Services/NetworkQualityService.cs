/*
 * Scores connectivity by timing one GET to a probe URL, using a single reused HttpClient whose
 * timeout is the configured limit. IsOnlineAsync and the batch-size helper each run a fresh probe
 * and then map its score.
 */
using System;
using System.Diagnostics;
using System.Net.Http;
using System.Threading.Tasks;

namespace Galvivel.Windows.Broker.Services
{
    /// <summary>
    /// 网络质量评估：请求探测地址，按响应耗时评分（0-100，不通为0）
    /// </summary>
    public class NetworkQualityService : INetworkQualityService
    {
        private readonly string probeUrl;
        private readonly int timeoutMs;
        private readonly HttpClient httpClient;

        public NetworkQualityService(string probeUrl, int timeoutMs)
        {
            this.probeUrl = probeUrl;
            this.timeoutMs = timeoutMs;
            httpClient = new HttpClient { Timeout = TimeSpan.FromMilliseconds(timeoutMs) };
        }

        public async Task<int> GetNetworkQualityScoreAsync()
        {
            var stopwatch = Stopwatch.StartNew();
            try
            {
                // 有HTTP应答即视为连通，与状态码无关
                using (await httpClient.GetAsync(probeUrl, HttpCompletionOption.ResponseHeadersRead))
                {
                }
            }
            catch (Exception)
            {
                // Any failure, including the client timeout, scores 0, which IsOnlineAsync treats
                // as offline.
                return 0;
            }
            // 100ms 内满分，到超时时间线性降到 1
            var elapsed = stopwatch.ElapsedMilliseconds;
            // Example with timeoutMs 5000: an elapsed time of 2550 ms gives 100 - 2450*100/4900 =
            // 50. Near the timeout the score floors at 1.
            return elapsed <= 100 ? 100 : Math.Max(1, 100 - (int)((elapsed - 100) * 100 / Math.Max(1, timeoutMs - 100)));
        }

        public async Task<bool> IsOnlineAsync()
        {
            return await GetNetworkQualityScoreAsync() > 0;
        }

        public async Task<int> GetRecommendedBatchSizeAsync(int baseBatchSize)
        {
            int score = await GetNetworkQualityScoreAsync();
            if (score >= 80) return baseBatchSize;
            // Example: a base of 100 gives 100 at a score of 80 or more, 50 at 50–79, 25 at 1–49
            // and 0 when offline. Small bases never drop below 1 while online.
            if (score >= 50) return Math.Max(1, baseBatchSize / 2);
            return score > 0 ? Math.Max(1, baseBatchSize / 4) : 0;
        }
    }
}
