namespace Galvivel.Windows.Broker.Models
{
    /// <summary>
    /// 代理服务上报同步类型
    /// </summary>
    public enum BrokerSyncType
    {
        /// <summary>
        /// Values start at 1, so a default of 0 matches no sync type.
        /// </summary>
        ReportBusinessData = 1,//上报业务数据同步
        ReportFailureData = 2//上报失败数据同步
    }
}
