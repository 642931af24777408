/*
 * Process-wide singleton that wires up and drives the broker. InitAsync sets the API base URL,
 * builds the broker, data-sync and scheduler services over the given database file, resolves the
 * node id, logs in and starts the TCP client. Start, pause, resume and stop then act on the
 * scheduler, and calls made before a successful InitAsync are refused or return defaults. Incoming
 * TCP notices trigger a download of node data changes or a database backup. The network-quality
 * and retry services are created once in the constructor and shared by the sync service and the
 * scheduler.
 */
using Galvivel.DataAccess;
using Galvivel.Windows.Broker.Models;
using Galvivel.Windows.Broker.Models.DTO;
using Galvivel.Windows.Broker.Services;
using Galvivel.Windows.Broker.TcpService;
using Galvivel.Windows.Logger;
using System;
using System.Threading.Tasks;

namespace Galvivel.Windows.Broker
{
    /// <summary>
    /// 优化后的Broker管理器 - 提供更简洁、高效的服务
    /// </summary>
    public class OptimizedBrokerManager : IDisposable
    {
        #region 接口实例

        /// <summary>
        /// These three are built only in InitAsync and stay null until then, which is why the
        /// public methods reach them through null-conditional calls.
        /// </summary>
        private IDataSyncService _dataSyncService;
        private ISyncScheduler _syncScheduler;
        private IBrokerService _brokerService;
        /// <summary>
        /// Created once in the constructor and passed to both the sync service and the scheduler,
        /// so both use the same probe and the same retry policy.
        /// </summary>
        private readonly INetworkQualityService _networkQualityService;
        private readonly IRetryPolicyService _retryPolicyService;

        #endregion

        #region 状态管理

        /// <summary>
        /// Set only when InitAsync reaches its end, so a failed init leaves it false and the next
        /// InitAsync call runs the whole sequence again.
        /// </summary>
        private bool _isInitialized = false;
        /// <summary>
        /// Makes Dispose run its body only once.
        /// </summary>
        private bool _isDisposed = false;
        
        /// <summary>
        /// 当前节点ID
        /// </summary>
        public string CurrentNodeId { get; set; }
        
        /// <summary>
        /// 节点维护的数据库版本号
        /// </summary>
        public string NodeDatabaseVersion { get; set; }
        
        /// <summary>
        /// 物理机ID
        /// </summary>
        public string OrganizeDeviceId { get; private set; }
        
        /// <summary>
        /// 医护组织ID
        /// </summary>
        public string StaffCaOrganizeId { get; private set; }

        /// <summary>
        /// 是否有上报信息未处理
        /// </summary>
        public bool IsExistsUpReportData { get; set; }

        /// <summary>
        /// 是否存在待补传的数据
        /// </summary>
        public bool IsExistsReportOssFailData { get; set; }
        
        /// <summary>
        /// 是否存在待补消费的数据
        /// </summary>
        public bool IsExistsConsumeFailureData { get; set; }

        #endregion

        #region 单例模式

        private static readonly object Locker = new object();
        private static OptimizedBrokerManager _uniqueInstance;

        /// <summary>
        /// The probe URL comes from the NetworkQualityProbeUrl app setting, with a built-in
        /// fallback when the key is missing; 5000 is passed unchanged as the second argument.
        /// </summary>
        private OptimizedBrokerManager()
        {
            // 初始化核心服务
            _networkQualityService = new NetworkQualityService(System.Configuration.ConfigurationManager.AppSettings["NetworkQualityProbeUrl"] ?? "https://www.baidu.com", 5000);
            _retryPolicyService = new RetryPolicyService();
        }

        /// <summary>
        /// 获取单例实例
        /// </summary>
        public static OptimizedBrokerManager GetInstance()
        {
            // Fast path with no lock once the instance exists; the second null check inside the
            // lock stops two threads that both passed this check from each constructing an
            // instance.
            if (_uniqueInstance != null)
            {
                return _uniqueInstance;
            }

            lock (Locker)
            {
                if (_uniqueInstance == null)
                {
                    _uniqueInstance = new OptimizedBrokerManager();
                }
            }

            return _uniqueInstance;
        }

        #endregion

        #region 初始化方法

        /// <summary>
        /// 初始化Broker服务
        /// </summary>
        public async Task<BrokerResult<object>> InitAsync(string organizeDeviceId, string staffCaOrganizeId, string baseUrl, string dbFilePath)
        {
            // After one successful init, later calls return success without reading their
            // arguments, so a different device, organisation, URL or database path passed later
            // has no effect.
            if (_isInitialized)
            {
                return new BrokerResult<object> { Success = true };
            }

            try
            {
                // 设置API URL
                BrokerApiUrl.BaseUrl = baseUrl;
                StaffCaOrganizeId = staffCaOrganizeId;
                OrganizeDeviceId = organizeDeviceId;

                // 初始化核心服务
                _brokerService = new BrokerService(dbFilePath);
                // Takes the SqlClient from the broker service built on the line above, so
                // BrokerService must be created first.
                _dataSyncService = new OptimizedDataSyncService(
                    _brokerService.GetSqlClient(),
                    _networkQualityService,
                    _retryPolicyService,
                    _brokerService);
                
                _syncScheduler = new SmartSyncScheduler(_dataSyncService, _networkQualityService);

                // 获取当前节点信息
                var nodeResult = _brokerService.GetNodeId(staffCaOrganizeId, organizeDeviceId);
                // An empty or null id means no node was found; the else branch then returns
                // failure without starting TCP, and _isInitialized stays false.
                CurrentNodeId = nodeResult.InnerData;

                if (!string.IsNullOrEmpty(CurrentNodeId))
                {
                    // 更新节点详情
                    var nodeDetailResult = _brokerService.UpdateNodeDetail(CurrentNodeId);
                    
                    // 建立TCP连接
                    var loginInput = new CcLoginParamInput
                    {
                        ccUserName = nodeDetailResult.InnerData.nodeCcAccount,
                        ccPwd = nodeDetailResult.InnerData.nodeCcPwd,
                        nodeId = nodeDetailResult.InnerData.id,
                        deviceId = nodeDetailResult.InnerData.deviceUniqueId
                    };
                    
                    // A failed login throws out of this call into the catch below, so init reports
                    // failure and _isInitialized stays false; the services built above are
                    // replaced on the next attempt.
                    await InitializeTcpConnectionAsync(loginInput);
                }
                else
                {
                    return new BrokerResult<object> { Success = false, Message = "broker最新节点id为空" };
                }

                _isInitialized = true;
                return new BrokerResult<object> { Success = true };
            }
            catch (Exception ex)
            {
                GalvivelLogger.WriteException(ex);
                return new BrokerResult<object> { Success = false, Message = "初始化失败: " + ex.Message };
            }
        }

        /// <summary>
        /// 节点库（H5 的 executeSQL 数据源 broker）
        /// </summary>
        public SqlClient GetSqlClient() => _brokerService?.GetSqlClient();

        /// <summary>
        /// 启动Broker服务
        /// </summary>
        public async Task<BrokerResult> StartAsync()
        {
            // Start is refused until InitAsync has succeeded, because the scheduler does not exist
            // before that.
            if (!_isInitialized)
            {
                return new BrokerResult { Success = false, Message = "Broker未初始化" };
            }

            try
            {
                await _syncScheduler.StartAsync();
                GalvivelLogger.WriteLineAsync("优化后的Broker服务已启动");
                return new BrokerResult { Success = true };
            }
            catch (Exception ex)
            {
                GalvivelLogger.WriteException(ex);
                return new BrokerResult { Success = false, Message = "启动失败: " + ex.Message };
            }
        }

        /// <summary>
        /// 停止Broker服务
        /// </summary>
        public async Task StopAsync()
        {
            try
            {
                // Falling back to a completed task lets Stop run before init without throwing. If
                // the scheduler throws, the TCP client is not stopped, because control jumps
                // straight to the catch.
                await (_syncScheduler?.StopAsync() ?? Task.CompletedTask);
                TcpClientService.Instance.Stop();
                GalvivelLogger.WriteLineAsync("优化后的Broker服务已停止");
            }
            catch (Exception ex)
            {
                GalvivelLogger.WriteException(ex);
            }
        }

        /// <summary>
        /// 暂停Broker同步
        /// </summary>
        public async Task PauseSyncAsync()
        {
            try
            {
                await (_syncScheduler?.PauseAsync() ?? Task.CompletedTask);
                GalvivelLogger.WriteLineAsync("数据同步已暂停");
            }
            catch (Exception ex)
            {
                GalvivelLogger.WriteException(ex);
            }
        }

        /// <summary>
        /// 恢复Broker同步
        /// </summary>
        public async Task ResumeSyncAsync()
        {
            try
            {
                await (_syncScheduler?.ResumeAsync() ?? Task.CompletedTask);
                GalvivelLogger.WriteLineAsync("数据同步已恢复");
            }
            catch (Exception ex)
            {
                GalvivelLogger.WriteException(ex);
            }
        }

        /// <summary>
        /// 获取当前同步状态
        /// </summary>
        public async Task<SyncStatus> GetSyncStatusAsync()
        {
            try
            {
                // Before init, this returns an empty SyncStatus instead of null.
                return await (_dataSyncService?.GetSyncStatusAsync() ?? Task.FromResult(new SyncStatus()));
            }
            catch (Exception ex)
            {
                GalvivelLogger.WriteException(ex);
                return new SyncStatus();
            }
        }

        /// <summary>
        /// 获取调度器状态
        /// </summary>
        public SchedulerStatus GetSchedulerStatus()
        {
            try
            {
                // Before init this returns null, because the null-conditional call yields null; a
                // new SchedulerStatus is returned only when GetStatus throws.
                return _syncScheduler?.GetStatus();
            }
            catch (Exception ex)
            {
                GalvivelLogger.WriteException(ex);
                return new SchedulerStatus();
            }
        }

        /// <summary>
        /// 手动触发同步
        /// </summary>
        public async Task<BrokerResult> TriggerSyncAsync()
        {
            try
            {
                // Local changes are reported only after a successful download. Without init, the
                // fallback result has Success false, so the report step is skipped and that result
                // is returned.
                var result = await (_dataSyncService?.DownloadNodeDataChangeAsync(false) ?? Task.FromResult(new BrokerResult { Success = false, Message = "Broker未初始化" }));
                if (result.Success)
                {
                    await _dataSyncService.ReportDataChangeInfoAsync();
                }
                return result;
            }
            catch (Exception ex)
            {
                GalvivelLogger.WriteException(ex);
                return new BrokerResult { Success = false, Message = "手动同步失败: " + ex.Message };
            }
        }

        /// <summary>
        /// 获取网络质量评分
        /// </summary>
        public async Task<int> GetNetworkQualityScoreAsync()
        {
            try
            {
                // Any exception from the probe is logged and turned into a score of 5.
                int score = await _networkQualityService?.GetNetworkQualityScoreAsync();
                return score;
            }
            catch (Exception ex)
            {
                GalvivelLogger.WriteException(ex);
                return 5;
            }
        }

        #endregion

        #region 私有方法

        /// <summary>
        /// 初始化TCP连接
        /// </summary>
        private async Task InitializeTcpConnectionAsync(CcLoginParamInput loginInput)
        {
            try
            {
                var cloginResult = _brokerService.Login(loginInput);
                if (cloginResult.Success)
                {
                    // 填写认证信息
                    BrokerEvents.ReceiveBrokerNotice -= OnReceiveBrokerNotice;
                    BrokerEvents.ReceiveBrokerNotice += OnReceiveBrokerNotice;
                    // The token from this login is set before Start, so the client already holds
                    // it when it starts.
                    TcpClientService.Instance.Token = cloginResult.InnerData.token;
                    TcpClientService.Instance.Start();
                }
                else
                {
                    // Thrown inside the try, so it is logged here and logged again by InitAsync's
                    // catch after the rethrow.
                    throw new InvalidOperationException("broker登录失败");
                }
            }
            catch (Exception ex)
            {
                GalvivelLogger.WriteException(ex);
                throw;
            }
        }

        /// <summary>
        /// 处理Broker通知
        /// </summary>
        private async void OnReceiveBrokerNotice(BrokerPackageModel input)
        {
            // An async void handler is not awaited by whoever raises the event, so this catch must
            // log every failure; otherwise an exception would escape with nobody to observe it.
            try
            {
                switch (input.commandType)
                {
                    case "DOWNLOAD_DATA_CHANGE_INFO_PARAM":
                        // Download notices are ignored until init completes. TCP starts inside
                        // InitAsync before _isInitialized is set, so notices can arrive during
                        // that gap.
                        if (_isInitialized)
                        {
                            await _dataSyncService?.DownloadNodeDataChangeAsync(false);
                        }
                        break;
                    // HANDLE_EXCEPTION and PONG are accepted with no action, and unknown command
                    // types fall through the switch without effect.
                    case "HANDLE_EXCEPTION":
                        break;
                    case "PONG":
                        // 心跳响应
                        break;
                    case "NODE_DB_BACKUP_COMMAND":
                        // The backup runs on a thread-pool thread so this handler does not block
                        // on it; true is passed straight through to BackupDb.
                        await Task.Run(() => _brokerService.BackupDb(true));
                        break;
                }
            }
            catch (Exception ex)
            {
                GalvivelLogger.WriteException(ex);
            }
        }

        #endregion

        #region IDisposable实现

        public void Dispose()
        {
            if (_isDisposed) return;
            _isDisposed = true;

            // Waits at most 5000 ms for StopAsync and then goes on regardless, so the scheduler
            // and sync service may be disposed while stopping is still running. Each is disposed
            // only if its concrete type implements IDisposable.
            try
            {
                // 停止服务
                StopAsync().Wait(5000);
                
                // 释放资源
                (_syncScheduler as IDisposable)?.Dispose();
                (_dataSyncService as IDisposable)?.Dispose();
            }
            catch (Exception ex)
            {
                GalvivelLogger.WriteException(ex);
            }
        }

        #endregion
    }
}
