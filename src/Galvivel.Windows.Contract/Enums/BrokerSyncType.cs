namespace Galvivel.Windows.Contract.Enums
{
    /// <summary>
    /// Numbering starts at 1, so a default value of 0 matches no named member.
    /// </summary>
    public enum BrokerSyncType
    {
        /// <summary>
        /// 报数据
        /// </summary>
        ReportBusinessData = 1,

        /// <summary>
        /// 报数据失败请求
        /// </summary>
        ReportFailureData = 2

    }
}
