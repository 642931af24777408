/*
 * Declares enums for screen resolution, runtime environment, verification popup source and app
 * features; AppBaseConfig.Environment and DeviceInfo.ScreenResolution are typed with two of them.
 */
namespace Galvivel.Windows.BaseModel
{
    /// <summary>
    /// 屏幕分辨率
    /// </summary>
    public enum ScreenResolutionName
    {
        HD,
        Full_HD,
        QHD
    }

    /// <summary>
    /// 运行环境
    /// </summary>
    public enum SystemEnvironmentName
    {
        Production,
        Test,
        Development,
        /// <summary>
        /// DEV is a separate member from Development, with value 3 against 2, so a comparison
        /// matches only the one it names.
        /// </summary>
        DEV
    }

    /// <summary>
    /// 验证码弹窗来源
    /// </summary>
    public enum VerifyBoxFromType
    {
        Login,
        BindPhone,
        RetrievePassword,
        Signup
    }

    /// <summary>
    /// 应用功能
    /// </summary>
    public enum AppFunctionType
    {
        AppMedicineSidebar
    }
}

namespace Galvivel.Windows.BaseModel.Enums { }
namespace Galvivel.Windows.BaseModel.Interface { }
namespace Galvivel.Windows.BaseModel.Logger { }
namespace Galvivel.Windows.BaseModel.General { }
namespace Galvivel.Windows.BaseModel.Manager { }
