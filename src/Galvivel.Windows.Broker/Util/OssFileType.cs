namespace Galvivel.Windows.Broker.Util
{
    /// <summary>
    /// OSS文件类型枚举
    /// </summary>
    public enum OssFileType
    {
        /// <summary>
        /// 同步数据
        /// </summary>
        SyncData = 1,

        /// <summary>
        /// 数据库备份
        /// </summary>
        DbBackup = 2
    }
}
