/*
 * Drives periodic sync through IDataSyncService. StartAsync must get past the database upgrade and
 * catch-up before the background loop starts. Each loop round probes the network, picks a wait
 * from the score and waits. It then runs one round of download, re-upload, report and failure
 * report, unless the scheduler is paused or the probe scored 0. StopAsync cancels the wait, tells
 * the sync service to stop and awaits the loop. Pause and resume set both this scheduler's flag
 * and the sync service's.
 */
using Galvivel.Windows.Broker.Models.DTO;
using Galvivel.Windows.Logger;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Galvivel.Windows.Broker.Services
{
    /// <summary>
    /// 同步调度：启动时升级数据库并补齐数据，之后按网络质量定时（网络好1分钟，差3分钟，断网30秒后再检测）
    /// 下载变更、补传数据包、上报变更与业务消息、上报入库失败
    /// </summary>
    public class SmartSyncScheduler : ISyncScheduler, IDisposable
    {
        private static readonly TimeSpan Interval = TimeSpan.FromMinutes(1);
        private static readonly TimeSpan SlowInterval = TimeSpan.FromMinutes(3);
        private static readonly TimeSpan OfflineInterval = TimeSpan.FromSeconds(30);

        private readonly IDataSyncService dataSyncService;
        private readonly INetworkQualityService networkQualityService;
        private readonly SchedulerStatus status = new SchedulerStatus();
        private CancellationTokenSource cts;
        private Task loop;

        public SmartSyncScheduler(IDataSyncService dataSyncService, INetworkQualityService networkQualityService)
        {
            this.dataSyncService = dataSyncService;
            this.networkQualityService = networkQualityService;
        }

        /// <summary>
        /// 启动：先升级数据库并补齐数据（失败时抛出异常），再开始定时同步
        /// </summary>
        public async Task StartAsync()
        {
            // A second start while the scheduler is running does nothing.
            if (status.IsRunning)
            {
                return;
            }
            // Resume runs first, so a stop or pause left by an earlier StopAsync or PauseAsync
            // cannot make the sync service refuse the upgrade call.
            await dataSyncService.ResumeSyncAsync();
            var result = await dataSyncService.QueryNodeDbVersionAndUpdateLocal();
            if (!result.Success)
            {
                // On failure the loop is not started and IsRunning stays false, so StartAsync can
                // be called again.
                throw new InvalidOperationException(result.Message);
            }
            cts = new CancellationTokenSource();
            status.IsRunning = true;
            status.IsPaused = false;
            var token = cts.Token;
            loop = Task.Run(() => LoopAsync(token));
        }

        public async Task StopAsync()
        {
            cts?.Cancel();
            status.IsRunning = false;
            status.NextRunTime = null;
            await dataSyncService.StopSyncAsync();
            if (loop != null)
            {
                // Awaiting the loop waits for a round already in progress to finish; the cancelled
                // delay then makes the loop return.
                await loop;
            }
        }

        public async Task PauseAsync()
        {
            status.IsPaused = true;
            await dataSyncService.PauseSyncAsync();
        }

        public async Task ResumeAsync()
        {
            status.IsPaused = false;
            await dataSyncService.ResumeSyncAsync();
        }

        public SchedulerStatus GetStatus()
        {
            return status;
        }

        private async Task LoopAsync(CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                int score = await networkQualityService.GetNetworkQualityScoreAsync();
                // A score of 0 waits 30 s, 1–49 waits 3 min and 50–100 waits 1 min. The score is
                // taken before the wait and reused after it.
                var delay = score == 0 ? OfflineInterval : score < 50 ? SlowInterval : Interval;
                status.NextRunTime = DateTime.Now + delay;
                try
                {
                    await Task.Delay(delay, token);
                }
                catch (TaskCanceledException)
                {
                    return;
                }
                // The round is skipped when paused or when the probe before the wait scored 0; the
                // next pass probes again.
                if (!status.IsPaused && score > 0)
                {
                    await RunOnceAsync();
                }
            }
        }

        private async Task RunOnceAsync()
        {
            try
            {
                status.LastRunTime = DateTime.Now;
                status.RunCount++;
                // A failed step is only logged, so later steps still run. An exception ends the
                // round but not the loop.
                Log("下载数据变更", await dataSyncService.DownloadNodeDataChangeAsync());
                var upload = await dataSyncService.UploadZipFileOssWhenOnlineAsync();
                // Generic results are copied into a plain BrokerResult so that one Log method can
                // handle every step.
                Log("补传数据包", new BrokerResult { Success = upload.Success, Message = upload.Message });
                Log("上报数据变更", await dataSyncService.ReportDataChangeInfoAsync());
                var failure = await dataSyncService.ReportNodeConsumeFailureAsync();
                Log("上报入库失败", new BrokerResult { Success = failure.Success, Message = failure.Message });
            }
            catch (Exception e)
            {
                GalvivelLogger.WriteException(e);
            }
        }

        private static void Log(string operation, BrokerResult result)
        {
            if (!result.Success)
            {
                GalvivelLogger.WriteLineAsync($"{operation}：{result.Message}");
            }
        }

        public void Dispose()
        {
            // Dispose cancels the loop but does not wait for it or stop the sync service.
            cts?.Cancel();
        }
    }
}
