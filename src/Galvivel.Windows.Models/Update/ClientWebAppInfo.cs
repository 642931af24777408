/*
 * Describes one organization's web app for a user; versions stays null until a caller assigns a
 * list.
 */
using Galvivel.Windows.Models.ApiModels.AppClient;
using System.Collections.Generic;

namespace Galvivel.Windows.Models.Update
{
    public class ClientWebAppInfo
    {
        public string org_info_id { get; set; }
        public string org_info_name { get; set; }
        public string app_id { get; set; }
        public string user_name { get; set; }
        public List<ClientWebAppVersion> versions { get; set; }
    }
}
