using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Models;

namespace Galvivel.Windows.UICommon.UIFrames.Forms
{
    /// <summary>
    /// 标准版本多页签主窗体（不经登录，启动后按工具栏菜单每项一个页签，同 FrmMain）
    /// </summary>
    public class FrmMainTab : FrmMain
    {
        public FrmMainTab()
        {
            // 不经登录的启动（LoginBusiness.DoConfig）把工具栏存在本客户端的产品下，FrmMain 从 SiderBarForms 读
            var config = AppBaseConfig.Instance;
            // Only fills SiderBarForms when nothing set it earlier; a product that is not a
            // PortalProduct leaves it null.
            if (config.SiderBarForms == null && config.ProductManager.TryGetValue(config.ClientType.ToString(), out var product))
                config.SiderBarForms = (product as PortalProduct)?.SiderBarForms;
        }
    }
}
