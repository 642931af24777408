namespace Galvivel.Windows.ClientBase
{
    /// <summary>
    /// 窗体类型枚举.
    /// </summary>
    public enum FormTypeEnum
    {
        /// <summary>
        /// 常规应用窗口.
        /// </summary>
        Normal = 0,

        /// <summary>
        /// Tab分页方式应用窗口.
        /// </summary>
        Tab = 1,

        /// <summary>
        /// 浏览器应用窗口.
        /// </summary>
        Browser = 2,

        /// <summary>
        /// 保险应用窗口.
        /// </summary>
        Insurance = 3
    }
}
