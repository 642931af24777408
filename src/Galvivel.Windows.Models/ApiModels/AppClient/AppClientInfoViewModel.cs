/*
 * Describes an app client by code and name, with two flags that tell whether it uses websockets
 * and whether it uses encryption.
 */
namespace Galvivel.Windows.Models.ApiModels.AppClient
{
    public class AppClientInfoViewModel
    {
        /// <summary>
        /// WEB
        /// </summary>
        public string code { get; set; }
        /// <summary>
        /// WEB应用
        /// </summary>
        public string name { get; set; }
        public bool useWebsocket { get; set; }
        public bool useEncryption { get; set; }
    }
}
