/*
 * Builds a request for update settings. The app id passed in becomes clientId, and the toolbars
 * installed on the client are listed with their version ids.
 */
using Galvivel.Windows.Models.ApiModels;
using System.Collections.Generic;

namespace Galvivel.Windows.Models.ApiModels.AppClient
{
    /// <summary>
    /// 获取更新配置参数
    /// </summary>
    public class UpdateSettingInput : BaseInputModel
    {
        /// <summary>
        /// There is no parameterless constructor, so every instance needs an app id; userVersions
        /// starts as an empty list rather than null, so callers can add to it at once.
        /// </summary>
        public UpdateSettingInput(string appId)
        {
            clientId = appId;
            userVersions = new List<ToolbarVersionViewModel>();
        }

        /// <summary>
        /// 平台客户端Id
        /// </summary>
        public string clientId { get; set; }

        /// <summary>
        /// 工具条列表
        /// </summary>
        public List<ToolbarVersionViewModel> userVersions { get; set; }


  
    }

    /// <summary>
    /// Has the same two fields as ClientWebAppVersion: a software id and its current version id.
    /// </summary>
    public class ToolbarVersionViewModel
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
