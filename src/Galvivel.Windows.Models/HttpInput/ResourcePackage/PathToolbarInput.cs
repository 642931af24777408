using Galvivel.Windows.Models.ApiModels;
using System.Collections.Generic;

namespace Galvivel.Windows.Models.HttpInput.ResourcePackage
{
    /// <summary>
    /// 资源包-菜单实体
    /// </summary>
    public  class AppDomainToolbarModel
    {
        /// <summary>
        /// 侧边栏（左边导航）
        /// </summary>
        public List<FormSiderbarViewModel> siderbars { get; set; }
        /// <summary>
        /// 页面
        /// </summary>
        public List<AppDomainFormViewModel> forms { get; set; }

        /// <summary>
        /// Starts both lists empty rather than null, so they can be iterated or added to straight
        /// away.
        /// </summary>
        public AppDomainToolbarModel()
        {
            siderbars = new List<FormSiderbarViewModel>();
            forms = new List<AppDomainFormViewModel>();
        }
    }
    /// <summary>
    /// 侧边栏（左边导航）
    /// </summary>
    public class FormSiderbarViewModel
    {
        
        public string id { get; set; }
        /// <summary>
        /// 页面标题
        /// </summary>
        public string name { get; set; }
        /// <summary>
        ///  type 页面类型：P-portal form 用来详细界面
        /// </summary>
        public string type { get; set; }

        /// <summary>
        /// With no JsonProperty, snake_case names such as web_app_id and url_path appear in JSON
        /// exactly as written.
        /// </summary>
        public string web_app_id { get; set; }
        public string url_path { get; set; }
        /// <summary>
        /// 图标
        /// </summary>
        public string icon { get; set; }
        public string remark { get; set; }
    }
    /// <summary>
    /// 页面
    /// </summary>
    public class AppDomainFormViewModel
    {
        public string id { get; set; }
        /// <summary>
        /// 页面标题
        /// </summary>
        public string title { get; set; }
        /// <summary>
        /// 页面类型：F-系统form
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 展示顺序
        /// </summary>
        public int show_order { get; set; }
        

        /// <summary>
        /// 底部工具条
        /// </summary>
        public FormToolbarButtonInput bottombar { get; set; }
        /// <summary>
        /// 工具条按钮
        /// </summary>
        public List<FormToolbarButtonInput> topbars { get; set; }
        /// <summary>
        /// Only topbars is created. bottombar stays null until it is set, so check it before use.
        /// </summary>
        public AppDomainFormViewModel()
        {
            this.topbars = new List<FormToolbarButtonInput>();
        }
    }
    /// <summary>
    /// 工具条按钮
    /// </summary>
    public class FormToolbarButtonInput
    {
        /// <summary>
        /// Id
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// formId
        /// </summary>
        public string form_id { get; set; }
        /// <summary>
        /// 按钮名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// type 页面类型：P-portal 门户 F-系统form
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// App Web Id
        /// </summary>
        public string web_app_id { get; set; }
        /// <summary>
        /// Url路径
        /// </summary>
        public string url_path { get; set; }
        /// <summary>
        /// 非选择图标
        /// </summary>
        public string icon { get; set; }
        /// <summary>
        /// 选择图标
        /// </summary>

        public string icon_hover { get; set; }
        /// <summary>
        /// 显示位置
        /// </summary>
        public string align { get; set; }
        /// <summary>
        /// 工具栏类型
        /// </summary>
        public string toolbar_type { get; set; }
    }

    /// <summary>
    /// Adds clientId and roleType to what BaseInputModel carries. Both stay null unless set.
    /// </summary>
    public class ToolbarInput:BaseInputModel
    {
        public ToolbarInput()
        {
        }

        /// <summary>
        /// 客户端ID
        /// </summary>
        public string clientId { get; set; }
        /// <summary>
        /// 用户的角色类型
        /// </summary>
        public string roleType { get; set; }

    }
}
