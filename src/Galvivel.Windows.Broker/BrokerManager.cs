/*
 * Coordinates one process-wide broker session. Init stores the device and organization
 * identifiers, wires the service objects together, and resolves the node and its login
 * credentials. TcpClientConnect then logs in and starts the shared TCP client. Start pulls the
 * node database version, syncs pending data changes and launches the sync scheduler, after which
 * pushed download notices are acted on. The timer handlers combine periodic pulling and reporting
 * with retries of failed uploads, gated on online state and the flag properties. Stop undoes this.
 */
using Galvivel.Windows.Broker.Models;
using Galvivel.Windows.Broker.Models.DTO;
using System;
using System.Threading.Tasks;
using System.Timers;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Broker.Services;
using Galvivel.Windows.Broker.TcpService;
using Galvivel.Windows.Logger;
using Galvivel.Windows.Models.DbScheme;
using System.Collections.Generic;
using System.Runtime.InteropServices;


namespace Galvivel.Windows.Broker
{
    public class BrokerManager
    {
        /// <summary>
        /// Guards only the creation of the singleton in GetInstance; no other member takes this
        /// lock.
        /// </summary>
        private static readonly object Locker = new object();

        /// <summary>
        /// Set only after every step of Start succeeds; OnReceiveBrokerNotice ignores download
        /// notices until then, and Stop resets it.
        /// </summary>
        private bool _isInitFinished;

        private IBrokerService _brokerService;

        public string CurrentNodeId { get; set; }
        public string NodeDatabaseVersion { get; set; }
        /// <summary>
        /// Filled by Init only when a node id is found; while null, TcpClientConnect skips login
        /// and returns false.
        /// </summary>
        private CcLoginParamInput _loginParamInput;
        private Timer _reportDataTimer;
        private Timer _uploadFailureTimer;

        public string OrganizeDeviceId { get; private set; }
        public string StaffCaOrganizeId { get; private set; }
        /// <summary>
        /// Refreshed from the local store on each pull in the report timer handler, and together
        /// with IsExistsReportOssFailData decides whether pending changes are reported.
        /// </summary>
        public bool IsExistsUpReportData{ get; set; }

        /// <summary>
        /// While true, the report handler holds back change reports and the failure handler retries
        /// the upload, storing the service's returned flag here.
        /// </summary>
        public bool IsExistsReportOssFailData { get; set; }
        public bool IsExistsConsumeFailureData { get; set; }

        private static BrokerManager _uniqueInstance;

		/// <summary>
		/// Starts at construction time, so the first pull happens only once syncMinutes have passed
		/// since the instance was created.
		/// </summary>
		private DateTime lastPullTime = DateTime.Now;
		private readonly int syncMinutes = 1; // 同步间隔（分钟）
		private INetworkQualityService _networkQualityService;
		private IRetryPolicyService _retryPolicyService;
		private IDataSyncService _dataSyncService;
		private ISyncScheduler _smartSyncScheduler;

		private BrokerManager()
	    {
	    }

	    public static BrokerManager GetInstance()
	    {
		    // Double-checked locking: the unlocked read avoids the lock on most calls, and the
		    // second check inside the lock keeps two racing threads from both constructing an
		    // instance.
		    if (_uniqueInstance != null)
		    {
			    return _uniqueInstance; 
		    }

		    lock (Locker)
		    {
			    if (_uniqueInstance == null)
			    {
				    _uniqueInstance = new BrokerManager();
			    }
		    }

		    return _uniqueInstance;
	    }

		/// <summary>
		/// Success is true only when no exception occurred and a node id was resolved; exceptions
		/// are caught and reported through Message with their stack trace instead of being thrown.
		/// The base URL is set first because the service calls below build their addresses from it.
		/// </summary>
		public BrokerResult<object> Init(string organizeDeviceId, string staffCaOrganizeId, string baseUrl, string dbFilePath)
		{
			var errorMsg = string.Empty;
			try
			{
				BrokerApiUrl.BaseUrl = baseUrl;
				StaffCaOrganizeId = staffCaOrganizeId;
				OrganizeDeviceId = organizeDeviceId;
				_brokerService = new BrokerService(dbFilePath);
				// The probe address comes from the NetworkQualityProbeUrl app setting, falling
				// back to a built-in default when that setting is missing.
				_networkQualityService = new NetworkQualityService(System.Configuration.ConfigurationManager.AppSettings["NetworkQualityProbeUrl"] ?? "https://www.baidu.com", 5000);
				_retryPolicyService = new RetryPolicyService();
				_dataSyncService = new OptimizedDataSyncService(_brokerService.GetSqlClient(), _networkQualityService, _retryPolicyService, _brokerService);
				_smartSyncScheduler = new SmartSyncScheduler(_dataSyncService, _networkQualityService);
				var getNodeIdResult = _brokerService.GetNodeId(staffCaOrganizeId, organizeDeviceId);
				CurrentNodeId = getNodeIdResult.InnerData;
				if (!string.IsNullOrEmpty(CurrentNodeId))
				{
					var updateResult = _brokerService.UpdateNodeDetail(CurrentNodeId);
					// Credentials and identifiers come from the node detail returned by
					// UpdateNodeDetail; a null InnerData would throw here and end up in the error
					// message.
					var p = new CcLoginParamInput()
					{
						ccUserName = updateResult.InnerData.nodeCcAccount,
						ccPwd = updateResult.InnerData.nodeCcPwd,
						nodeId = updateResult.InnerData.id,
						deviceId = updateResult.InnerData.deviceUniqueId
					};
					_loginParamInput = p;
				}
				else
				{
					errorMsg = $"broker最新节点id为空。";
				}
			}
			catch (Exception e)
			{
				errorMsg = $"错误消息：{e.Message}。调用堆栈：{e.StackTrace}。";
			}

			return new BrokerResult<object>()
			{
				Success = string.IsNullOrEmpty(errorMsg),
				Message = errorMsg
			};
		}

	    public bool TcpClientConnect()
	    {
		    bool isSuccess = false;
			if (_loginParamInput != null)
			{
				var result = _brokerService.Login(_loginParamInput);
				if (result.Success)
				{

					// Removing before adding leaves exactly one subscription for this handler even
					// when TcpClientConnect is called repeatedly, so each notice is handled once.
					BrokerEvents.ReceiveBrokerNotice -= OnReceiveBrokerNotice;
					BrokerEvents.ReceiveBrokerNotice += OnReceiveBrokerNotice;
					// The token from the successful login is handed to the shared TCP client
					// before it is started.
					TcpClientService.Instance.Token = result.InnerData.token;
					TcpClientService.Instance.Start();
					isSuccess = true;
				}
			}

			return isSuccess;
	    }

	    private void OnReceiveBrokerNotice(BrokerPackageModel input)
	    {
		    try
		    {
			    // Unrecognized command types do nothing, and any exception from the handlers is
			    // logged and swallowed so it does not reach the event raiser.
			    switch (input.commandType)
			    {
					case "DOWNLOAD_DATA_CHANGE_INFO_PARAM":
						{
							if (!_isInitFinished)
							{
								return;
							}

							_brokerService.DownloadNodeDataChange(false);
							break;
						}
					case "NODE_DB_BACKUP_COMMAND":
						{
							// Backup commands are handled whatever the ready flag's state, unlike
							// download notices.
							_brokerService.BackupDb(true);
							break;
						}
				}
			}
		    catch (Exception exception)
		    {
			    GalvivelLogger.WriteException(exception);
		    }
		}

		/// <summary>
		/// Runs the blocking service calls on the thread pool in a fixed order and returns the
		/// first failing result unchanged; the scheduler is started and the ready flag set only
		/// when both earlier steps succeed.
		/// </summary>
		public async Task<BrokerResult> Start()
	    {
		    var queryNodeDbVersionAndUpdateLocalBrokerResult =
			    await Task.Run(() => { return _brokerService.QueryNodeDbVersionAndUpdateLocal(); });
		    if (!queryNodeDbVersionAndUpdateLocalBrokerResult.Success)
		    {
			    return queryNodeDbVersionAndUpdateLocalBrokerResult;
		    }

		    var syncNodeDataChangeResult = await Task.Run(() => _brokerService.SyncNodeDataChange());
		    if (!syncNodeDataChangeResult.Success)
		    {
			    return syncNodeDataChangeResult;
		    }

		    await _smartSyncScheduler.StartAsync();
		    _isInitFinished = true;
			return new BrokerResult()
		    {
			    Success = true
		    };
	    }

        private async Task ReportDataTimer_ElapsedAsync(object sender, ElapsedEventArgs e)
        {
            try
            {
                // Stopping the timer during the handler and restarting it in finally keeps ticks
                // from overlapping while awaited work is pending.
                _reportDataTimer?.Stop();
	            if(!AppBaseConfig.Instance.IsOnline) return;
	            var now = DateTime.Now;
                // Example: with syncMinutes at 1, a tick 40 seconds after the last pull skips this
                // block but can still report, while a tick 65 seconds after runs it and resets
                // lastPullTime.
                if((now - lastPullTime).TotalMinutes >= syncMinutes)
                {
                    lastPullTime = now;
					var downloadNodeDataChangeResult = _brokerService.DownloadNodeDataChange(false);
					if (!downloadNodeDataChangeResult.Success)
                    {
                        GalvivelLogger.WriteLineAsync($"DownloadNodeDataChange:{downloadNodeDataChangeResult.Message}");
                    }

					var reportBusinessMsgRecordResult = _brokerService.ReportBusinessMsgRecord();
					if (!reportBusinessMsgRecordResult.Success)
					{
						GalvivelLogger.WriteLineAsync($"ReportBusinessMsgRecord:{reportBusinessMsgRecordResult.Message}");
					}

					IsExistsUpReportData = _brokerService.CheckExistUpReportData().InnerData;

				}



				// Reporting is skipped while IsExistsReportOssFailData is true and resumes on a
				// later tick once the failure handler clears it.
				if (IsExistsUpReportData && !IsExistsReportOssFailData)
                {
                    var reportDataChangeResult = await Task.Run(() => _brokerService.ReportDataChangeInfo());
	                if (!reportDataChangeResult.Success)
	                {
		                GalvivelLogger.WriteLineAsync($"ReportDataChangeInfo{reportDataChangeResult.Message}");
					}

				}

			}
            catch (Exception exception)
            {
                GalvivelLogger.WriteException(exception);
            }
            finally
            {
                _reportDataTimer?.Start();
            }
        }

        private async Task ReportFailureTimer_ElapsedAsync(object sender, ElapsedEventArgs e)
        {
            try
            {
                // Every return below still passes through finally, so the timer restarts after the
                // offline delay, an upload failure or an exception.
                _uploadFailureTimer.Stop();
                if (!AppBaseConfig.Instance.IsOnline)
                {
                    // Offline ticks wait 10 seconds before finally restarts the timer, which
                    // spaces out the checks.
                    await Task.Delay(10000);
                    return;
                }

                if (IsExistsReportOssFailData)
                {
                    var uploadResult = _brokerService.UploadZipFileOssWhenOnline();
                    if (uploadResult.Success)
                    {
                        // The service's returned flag replaces the stored one, so a true value
                        // keeps the upload retry going on the next tick.
                        IsExistsReportOssFailData = uploadResult.InnerData;
                    }
                    else
                    {
                        GalvivelLogger.WriteLineAsync($"UploadZipFileOssWhenOnline{uploadResult.Message}");
                        EventHelper.ShowNetworkError?.Invoke("目前网络不稳定，请重启App并重试!");
                        // An upload failure warns the user and ends this tick before any consume
                        // failures are reported.
                        return;
                    }
                }

                if (IsExistsConsumeFailureData)
                {
                    var reportFailureResult = _brokerService.ReportNodeConsumeFailure();
                    if (reportFailureResult.Success)
                    {
                        IsExistsConsumeFailureData = reportFailureResult.InnerData;
                    }
                    else
                    {
                        GalvivelLogger.WriteLineAsync($"ReportNodeConsumeFailure{reportFailureResult.Message}");
                    }
                }
            }
            catch (Exception exception)
            {
                GalvivelLogger.WriteException(exception);
                var hint = "目前网络不稳定，请重启App并重试!";
                // A COMException switches the user hint from the network message to one about
                // system resources.
                if (exception is COMException c)
                {
                    hint = "系统资源不足，请清理内存并重启App";
                }
                EventHelper.ShowNetworkError?.Invoke(hint);
                return;
            }
            finally
            {
                _uploadFailureTimer?.Start();
            }
        }

        /// <summary>
        /// Passes the table name straight to the broker service, which exists only after Init has
        /// run.
        /// </summary>
        public List<TableColumnEntity> GetTableColumnEntities(string tableName)
        {
           return _brokerService.QueryTableColumns(tableName);
        }


        /// <summary>
        /// Because this is async void, control returns to the caller at the first incomplete await,
        /// so the TCP client may be stopped after the caller has already moved on.
        /// </summary>
        public async void Stop()
        {
			// Clearing the flag first makes download notices be ignored at once, before the timers
			// and scheduler finish stopping.
			_isInitFinished = false;
			if (_reportDataTimer != null)
            {
                _reportDataTimer.Stop();
                _reportDataTimer = null;
            }

            if (_uploadFailureTimer != null)
            {
                _uploadFailureTimer.Stop();
                _uploadFailureTimer = null;
            }
            if (_smartSyncScheduler != null)
	        {
		        await _smartSyncScheduler.StopAsync();
			}
	        TcpClientService.Instance.Stop();
        }
	}


}
