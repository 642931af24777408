/*
 * Wraps each IBrokerService sync operation in a common runner. The runner admits one operation at
 * a time through a one-slot semaphore and refuses work while paused, stopped or offline. It runs
 * the work on a thread-pool task under the retry policy and turns a final exception into a failed
 * result. Pause, resume and stop only set flags on the shared SyncStatus, which the runner checks
 * before each operation, so an operation that is already running is not interrupted. The same
 * SyncStatus records the current operation and last sync time, and GetSyncStatusAsync adds pending
 * counts from the local database.
 */
using Galvivel.DataAccess;
using Galvivel.Windows.Broker.Models;
using Galvivel.Windows.Broker.Models.DTO;
using Galvivel.Windows.Logger;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Galvivel.Windows.Broker.Services
{
    /// <summary>
    /// 数据同步服务：把 BrokerService 的同步操作放到后台线程，逐个执行（定时调度、长连接推送、手动同步不会同时操作数据库），
    /// 网络不通、暂停或停止时不执行，出现异常时按重试策略重试
    /// </summary>
    public class OptimizedDataSyncService : IDataSyncService, IDisposable
    {
        private readonly SqlClient sqlClient;
        private readonly INetworkQualityService networkQualityService;
        private readonly IRetryPolicyService retryPolicyService;
        private readonly IBrokerService brokerService;
        /// <summary>
        /// There is one slot, so a call made while another operation runs waits its turn instead of
        /// failing.
        /// </summary>
        private readonly SemaphoreSlim gate = new SemaphoreSlim(1, 1);
        private readonly SyncStatus status = new SyncStatus();

        public OptimizedDataSyncService(SqlClient sqlClient, INetworkQualityService networkQualityService, IRetryPolicyService retryPolicyService, IBrokerService brokerService)
        {
            this.sqlClient = sqlClient;
            this.networkQualityService = networkQualityService;
            this.retryPolicyService = retryPolicyService;
            this.brokerService = brokerService;
        }

        /// <summary>
        /// 升级数据库结构并下载基线，再补齐基线之后的全部变更，最后做每日备份
        /// </summary>
        public Task<BrokerResult> QueryNodeDbVersionAndUpdateLocal()
        {
            return RunAsync("数据库升级与数据补齐", () =>
            {
                // The steps run in order. Change sync runs only after the upgrade and baseline
                // step succeeds, and the backup runs only after change sync succeeds. The backup's
                // own result is ignored.
                var result = brokerService.QueryNodeDbVersionAndUpdateLocal();
                if (!result.Success)
                {
                    return result;
                }
                result = brokerService.SyncNodeDataChange();
                if (result.Success)
                {
                    brokerService.BackupDb();
                }
                return result;
            }, Fail);
        }

        public Task<BrokerResult> DownloadNodeDataChangeAsync(bool isLoadingBaseVersionData = false)
        {
            return RunAsync("下载数据变更", () => brokerService.DownloadNodeDataChange(isLoadingBaseVersionData), Fail);
        }

        /// <summary>
        /// 上报本地数据变更与业务消息记录
        /// </summary>
        public Task<BrokerResult> ReportDataChangeInfoAsync()
        {
            return RunAsync("上报数据变更", () =>
            {
                var result = brokerService.ReportDataChangeInfo();
                var recordResult = brokerService.ReportBusinessMsgRecord();
                // Both reports always run. The first report's failure is returned if there is one;
                // otherwise the business-record result is returned.
                return result.Success ? recordResult : result;
            }, Fail);
        }

        public Task<BrokerResult<List<NodeDbDataChangeInfo>>> UploadSyncDataAsync(List<NodeDbDataChangeInfo> models)
        {
            return RunAsync("上传数据包", () => brokerService.UploadSyncData(models), Fail<List<NodeDbDataChangeInfo>>);
        }

        public Task<BrokerResult<bool>> CheckExistUpReportDataAsync()
        {
            return RunAsync("检查待上报数据", brokerService.CheckExistUpReportData, Fail<bool>);
        }

        public Task<BrokerResult<bool>> UploadZipFileOssWhenOnlineAsync()
        {
            return RunAsync("补传数据包", brokerService.UploadZipFileOssWhenOnline, Fail<bool>);
        }

        public Task<BrokerResult<bool>> ReportNodeConsumeFailureAsync()
        {
            return RunAsync("上报入库失败", brokerService.ReportNodeConsumeFailure, Fail<bool>);
        }

        public Task<SyncStatus> GetSyncStatusAsync()
        {
            return Task.Run(() =>
            {
                // A pending change is a row that is not deleted, has report_flag 0 or 3 and has at
                // most three retries. These queries run outside the gate.
                status.PendingReportCount = Convert.ToInt32(sqlClient.GetScalar("select count(*) from vd_broker_node_db_data_change_info where is_del=0 and report_flag in(0,3) and retry_times<=3", null));
                status.PendingFailureCount = Convert.ToInt32(sqlClient.GetScalar("select count(*) from vd_broker_node_db_data_report_failure where is_del=0 and report_flag=0", null));
                return status;
            });
        }

        public Task PauseSyncAsync()
        {
            status.IsPaused = true;
            return Task.CompletedTask;
        }

        public Task ResumeSyncAsync()
        {
            status.IsPaused = false;
            // Resume clears both flags, so it also lifts a stop.
            status.IsStopped = false;
            return Task.CompletedTask;
        }

        public Task StopSyncAsync()
        {
            status.IsStopped = true;
            return Task.CompletedTask;
        }

        private async Task<T> RunAsync<T>(string operation, Func<T> work, Func<string, T> fail)
        {
            await gate.WaitAsync();
            try
            {
                // The flags are checked after the gate is entered, so a pause set while a call
                // waits still refuses that call when its turn comes.
                if (status.IsStopped || status.IsPaused)
                {
                    return fail(status.IsStopped ? "同步已停止" : "同步已暂停");
                }
                if (!await networkQualityService.IsOnlineAsync())
                {
                    return fail("网络不可用，稍后同步");
                }
                status.CurrentOperation = operation;
                // With maxRetries 2 the work runs up to three times, waiting 1 s and then 2 s
                // between tries while still holding the gate. A result with Success false is
                // returned as is and is not retried.
                return await retryPolicyService.ExecuteWithRetryAsync(() => Task.Run(work), 2, operation);
            }
            catch (Exception e)
            {
                GalvivelLogger.WriteException(e);
                // Reached when the last try also throws; the message joins the operation name and
                // the exception text.
                return fail(operation + "失败：" + e.Message);
            }
            finally
            {
                status.CurrentOperation = null;
                // These are set in finally, so LastSyncTime also moves on refused or failed calls,
                // not only on successful syncs.
                status.LastSyncTime = DateTime.Now;
                gate.Release();
            }
        }

        private static BrokerResult Fail(string message)
        {
            return new BrokerResult { Success = false, Message = message };
        }

        private static BrokerResult<T> Fail<T>(string message)
        {
            return new BrokerResult<T> { Success = false, Message = message };
        }

        public void Dispose()
        {
            // Dispose only sets the stop flag, so later calls are refused; the semaphore itself is
            // not disposed.
            status.IsStopped = true;
        }
    }
}
