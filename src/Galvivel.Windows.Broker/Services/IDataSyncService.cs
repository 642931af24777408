using Galvivel.Windows.Broker.Models;
using Galvivel.Windows.Broker.Models.DTO;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Galvivel.Windows.Broker.Services
{
    /// <summary>
    /// 数据同步服务接口
    /// </summary>
    public interface IDataSyncService
    {
        /// <summary>
        /// 查询节点数据库版本并更新本地
        /// </summary>
        Task<BrokerResult> QueryNodeDbVersionAndUpdateLocal();

        /// <summary>
        /// 下载节点数据变更
        /// </summary>
        Task<BrokerResult> DownloadNodeDataChangeAsync(bool isLoadingBaseVersionData = false);

        /// <summary>
        /// 上报数据变更信息
        /// </summary>
        Task<BrokerResult> ReportDataChangeInfoAsync();

        /// <summary>
        /// 批量上传同步数据
        /// </summary>
        Task<BrokerResult<List<NodeDbDataChangeInfo>>> UploadSyncDataAsync(List<NodeDbDataChangeInfo> models);

        /// <summary>
        /// 检查是否存在需要上报的数据
        /// </summary>
        Task<BrokerResult<bool>> CheckExistUpReportDataAsync();

        /// <summary>
        /// 上传OSS文件当网络在线时
        /// </summary>
        Task<BrokerResult<bool>> UploadZipFileOssWhenOnlineAsync();

        /// <summary>
        /// 上报节点消费失败异常
        /// </summary>
        Task<BrokerResult<bool>> ReportNodeConsumeFailureAsync();

        /// <summary>
        /// 获取同步状态
        /// </summary>
        Task<SyncStatus> GetSyncStatusAsync();

        /// <summary>
        /// 暂停同步
        /// </summary>
        Task PauseSyncAsync();

        /// <summary>
        /// 恢复同步
        /// </summary>
        Task ResumeSyncAsync();

        /// <summary>
        /// 停止同步
        /// </summary>
        Task StopSyncAsync();
    }
}
