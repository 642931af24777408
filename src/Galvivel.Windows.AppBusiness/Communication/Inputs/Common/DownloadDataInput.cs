/*
 * Plain input model with two strings, platform and image.
 */
namespace Galvivel.Windows.AppBusiness.Communication.Inputs.Common
{
    public class DownloadDataInput
    {
        /// <summary>
        /// 分享平台
        /// </summary>
        public string platform { get; set; }

        /// <summary>
        /// 分享图片url
        /// </summary>
        public string image { get; set; }

    }
}
