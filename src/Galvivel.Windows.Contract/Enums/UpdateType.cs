using System.ComponentModel;

namespace Galvivel.Windows.Contract.Enums
{
    /// <summary>
    /// 客户端更新配置更新执行方式
    /// </summary>
    public enum UpdateType
    {
        /// <summary>
        /// 客户端启动时需要提醒用户关闭应用进行升级
        /// </summary>
        [Description("立即升级")]
        Update = 0,

        /// <summary>
        /// 次版本升级，应用可正常工作，点击知道了按钮时应用正常启动
        /// </summary>
        [Description("我知道了")]
        Known = 1
    }
}
