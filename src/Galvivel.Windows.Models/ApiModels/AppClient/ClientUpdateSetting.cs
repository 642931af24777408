/*
 * Pairs a web app's software id with the id of its current version.
 */
namespace Galvivel.Windows.Models.ApiModels.AppClient
{
    public class ClientWebAppVersion
    {
        /// <summary>
        /// 软件Id
        /// </summary>
        public string software_id { get; set; }

        /// <summary>
        /// 当前版本编号
        /// </summary>
        public string current_version_id { get; set; }

    }
}
