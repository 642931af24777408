/*
 * Tells synced-data files from database backup files, numbered from 1.
 */
namespace Galvivel.Windows.Contract.Enums
{
    public enum OssFileType
    {
        SyncData = 1,
        DbBackup = 2
    }
}
