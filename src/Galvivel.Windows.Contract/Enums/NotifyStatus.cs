namespace Galvivel.Windows.Contract.Enums
{
    /// <summary>
    /// 铃声播放状态
    /// </summary>
    public enum NotifyStatus
    {
        /// <summary>
        /// 小病人
        /// </summary>
        Mini = 0,

        /// <summary>
        /// 启用
        /// </summary>
        Max = 1


    }
}
