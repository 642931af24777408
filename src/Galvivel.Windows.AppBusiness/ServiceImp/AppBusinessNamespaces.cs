// 业务代码引用、但没有类型的命名空间
namespace Galvivel.Windows.AppBusiness.ServiceImp { }
namespace Galvivel.Windows.AppBusiness.Communication.Inputs.Database { }
namespace Galvivel.Windows.AppBusiness.MessageCore.Constants
{
    /// <summary>
    /// 消息中心常量（直播连麦命令以 using static 引入）
    /// </summary>
    public static class MessageCoreConstants { }
}
namespace Galvivel.Windows.Models.Im { }
namespace Galvivel.Windows.Models.Request.Consult { }
namespace Galvivel.Windows.MedicalInsurance.Models { }
