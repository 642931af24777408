namespace Galvivel.Windows.Contract.Enums
{

    /// <summary>
    /// 需要呈现的数据类型
    /// </summary>
    public enum DataType
    {
        /// <summary>
        /// 纯文本
        /// </summary>
        String = 0,
        /// <summary>
        /// 整数
        /// </summary>
        Int = 1,

        /// <summary>
        /// 小数
        /// </summary>
        Double = 2,

        /// <summary>
        /// 浮点
        /// </summary>
        Float = 3,

        /// <summary>
        /// 可见性
        /// </summary>
        Visibility = 4,

        /// <summary>
        /// 可见性 反向
        /// </summary>
        VisibilityReverse = 5,

        /// <summary>
        /// 布尔值
        /// </summary>
        Bool =6
    }
}
