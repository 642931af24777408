/*
 * Numbers label kinds from 0 to 11; 单位Common (0) and 单位 (1) are separate members.
 */
namespace Galvivel.Windows.Contract.Enums
{
    public enum Label
    {
        单位Common=0,
        单位 = 1,
        用法 = 2,
        频度 = 3,
        西药 = 4,
        中药 = 5,
        患者 = 6,
        常见疾病 = 7,
        常见病史 = 8,
        常见过敏史 = 9,
        煎药顺序 = 10,
        中药单位 = 11
    }
}
