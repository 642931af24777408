using Galvivel.Windows.Models.ApiModels.AppClient;
using Galvivel.Windows.Models.HttpInput;

namespace Galvivel.Windows.Models
{
    /// <summary>
    /// app客户端信息
    /// </summary>
    public class AppProductInfo
    {
        /// <summary>
        /// Leaves all four strings null.
        /// </summary>
        public AppProductInfo()
        {
        }

        /// <summary>
        /// 版本号
        /// </summary>
        public string Version { get; set; }
        /// <summary>
        /// 产品编码
        /// </summary>
        public string AppClientId { get; set; }
        /// <summary>
        /// 隐私政策
        /// </summary>
        public string PrivacyPolicy { get; set; }
        /// <summary>
        /// 用户协议
        /// </summary>
        public string UserAgreement { get; set; }
    }
    /// <summary>
    /// Groups the data held for one product. The constructor sets only ProductName, and every other
    /// member stays null until assigned.
    /// </summary>
    public class PortalProduct
    {
        public string ProductName { get; set; }
        /// <summary>
        /// Defaults to the empty string, so ProductName is not null after construction unless null
        /// is passed explicitly.
        /// </summary>
        public PortalProduct(string productName = "")
        {
            this.ProductName = productName;
        }

        /// <summary>
        /// 产品对象
        /// </summary>
        public BaseModel.ProtalProductViewModel ProductViewModel { get; set; }

        /// <summary>
        /// 登录对象
        /// </summary>
        public BaseModel.LoginInfoModel LoginViewModel { get; set; }
        /// <summary>
        /// 用户对象
        /// </summary>
        public BaseModel.UserInfoModel UserInfo { get; set; }
        /// <summary>
        /// 产品资源组
        /// </summary>
        public UserWebAppUpdateSettingModel AppResourceInfo { get; set; }
        /// <summary>
        /// 资源包-菜单
        /// </summary>
        public HttpInput.ResourcePackage.AppDomainToolbarModel SiderBarForms { get; set; }
        /// <summary>
        /// 广播室UserSig
        /// </summary>
        public string BroadcastUserSig { get; set; }

        /// <summary>
        /// Tim对象
        /// </summary>
        public BaseModel.TimUserSigModel TimUserSig { get; set; }
    }
}
