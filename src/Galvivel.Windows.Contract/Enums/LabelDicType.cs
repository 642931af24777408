/*
 * Two label keys, 剂型 as 0 and 用量 as 1; their numbers must stay fixed.
 */
namespace Galvivel.Windows.Contract.Enums
{

    /// <summary>
    /// 常用药使用数量标签的KEY,与后台约定
    /// </summary>
    public enum LabelDicType
    {
        剂型 = 0,
        用量 = 1
    }
}
