namespace Galvivel.Windows.AppBusiness.Communication.Inputs.Common
{
    /// <summary>
    /// The documented kinds are not enforced; any string is accepted.
    /// </summary>
    public class DownloadInput
    {
        /// <summary>
        /// 类型 jpg，zip，file
        /// </summary>
        public string type { get; set; }

        /// <summary>
        /// 分享文件地址
        /// </summary>
        public string url { get; set; }
    }
}
