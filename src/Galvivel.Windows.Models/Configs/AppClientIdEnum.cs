namespace Galvivel.Windows.Models.Configs
{
    /// <summary>
    /// 客户端应用类型
    /// </summary>
    public enum AppClientId
    {
        /// <summary>
        /// 云诊室
        /// </summary>
        YunZhenShi_Client_PC = 1,

        /// <summary>
        /// 云药房
        /// </summary>
        YunYaoFang_Client_PC = 2
    }
}
