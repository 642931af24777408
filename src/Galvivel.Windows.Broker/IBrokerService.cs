using Galvivel.Windows.Broker.Models;
using Galvivel.Windows.Models.DbScheme;
using Galvivel.Windows.Broker.Models.DTO;
using Galvivel.DataAccess;
using System.Collections.Generic;

namespace Galvivel.Windows.Broker
{
    /// <summary>
    /// Broker-side contract for node identity, login, database version sync, backup and change
    /// reporting. BackupDb and DownloadNodeDataChange take optional parameters that default to
    /// false. C# compiles these defaults into each caller, so changing a default only takes effect
    /// once callers are rebuilt. QueryTableColumns and GetSqlClient return plain values instead of
    /// BrokerResult.
    /// </summary>
    public interface IBrokerService
    {
        #region Broker用户业务

        /// <summary>
        /// 获取节点Id
        /// </summary>
        /// <param name="staffCaOrganizeId">安元Id</param>
        /// <param name="organizeDeviceId">物理设备Id</param>
        /// <returns>节点Id</returns>
        BrokerResult<string> GetNodeId(string staffCaOrganizeId, string organizeDeviceId);

        /// <summary>
        /// 更新节点信息
        /// </summary>
        /// <param name="nodeId">节点Id</param>
        /// <returns>节点信息</returns>
        BrokerResult<NodeBaseInfoOutput> UpdateNodeDetail(string nodeId);

        /// <summary>
        /// 更新数据库版本信息到本地
        /// </summary>
        BrokerResult QueryNodeDbVersionAndUpdateLocal();


        /// <summary>
        /// 全量基线数据同步
        /// </summary>
        BrokerResult SyncNodeDataChange();

        #endregion Broker用户业务

        #region Cc用户业务

        /// <summary>
        /// 登录
        /// </summary>
        BrokerResult<CcLoginResultOutput> Login(CcLoginParamInput model);
        #endregion

        #region 节点数据同步

        /// <summary>
        /// 数据库备份
        /// </summary>
        /// <param name="isServerCommand">是否是服务器命令</param>
        BrokerResult BackupDb(bool isServerCommand = false);

        /// <summary>
        /// 下载节点数据库变更数据
        /// </summary>
        /// <param name="isLoadingBaseVersionData">是否下载基线版数据</param>
        BrokerResult DownloadNodeDataChange(bool isLoadingBaseVersionData = false);


        /// <summary>
        /// 批量上传数据
        /// </summary>
        BrokerResult<List<NodeDbDataChangeInfo>> UploadSyncData(List<NodeDbDataChangeInfo> models);

        /// <summary>
        /// 上报数据至服务器
        /// </summary>
        BrokerResult ReportDataChangeInfo();

        /// <summary>
        /// 上报本地操作记录
        /// </summary>
        BrokerResult ReportBusinessMsgRecord();

        /// <summary>
        /// 节点有网了上号本地打成的数据包
        /// </summary>
        BrokerResult<bool> UploadZipFileOssWhenOnline();

        /// <summary>
        /// 节点上报消费失败异常
        /// </summary>
        BrokerResult<bool> ReportNodeConsumeFailure();

        /// <summary>
        /// 检查是否有需要上报的数据
        /// </summary>
        BrokerResult<bool> CheckExistUpReportData();
        #endregion

        #region 公共
        /// <summary>
        /// 查询表所有列信息
        /// </summary>
        List<TableColumnEntity> QueryTableColumns(string tableName);

        /// <summary>
        /// 获取Broker数据库操作客户端
        /// </summary>
        SqlClient GetSqlClient();

        #endregion
    }
}
