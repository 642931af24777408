/*
 * Describes a client installation to be reported: the device, the app and its version, the IP and
 * OS, extra fields for launches from a portal app, and the software and organisation ids.
 */
using Newtonsoft.Json;

namespace Galvivel.Windows.Models.ApiModels.AppClient
{
    public class ClientInstallInput : BaseInputModel
    {
        public string deviceId { get; set; }

        public string deviceBrand { get; set; }

        public string deviceVersion { get; set; }

        public string appClientId { get; set; }

        public string appVersion { get; set; }

        public string ip { get; set; }

        public string appType { get; set; }


        /// <summary>
        /// Newtonsoft's JsonIgnore keeps mac out of the serialised JSON, so this value is only kept
        /// in the object.
        /// </summary>
        [JsonIgnore]
        public string mac { get; set; }

        /// <summary>
        /// os starts as "windows" unless a caller overwrites it.
        /// </summary>
        public string os { get; set; } = "windows";

        /// <summary>
        /// An int flag rather than a bool, so the JSON carries a number.
        /// </summary>
        public int isFromPortalApp { get; set; }


        public string portalAppVersion { get; set; }

        public string portalAppClientId { get; set; }




        /// <summary>
        /// 软件Id
        /// </summary>
        public string appId { get; set; }

        /// <summary>
        /// 医院Id
        /// </summary>
        public string orgInfoId { get; set; }

        /// <summary>
        /// 医院名称
        /// </summary>
        public string orgInfoName { get; set; }

    }
}
