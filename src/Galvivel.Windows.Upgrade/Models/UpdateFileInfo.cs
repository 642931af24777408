namespace Galvivel.Windows.Upgrade.Models
{
    /// <summary>
    /// updateInfo.json 中的一个升级文件
    /// </summary>
    public class UpdateFileInfo
    {
        /// <summary>
        /// 相对安装目录的文件名（\Update\a.dll 或 Update/a.dll）
        /// </summary>
        public string fileName { get; set; }

        /// <summary>
        /// 文件MD5（十六进制）
        /// </summary>
        public string fileHash { get; set; }

        /// <summary>
        /// 文件大小（字节）
        /// </summary>
        public long fileSize { get; set; }
    }
}
