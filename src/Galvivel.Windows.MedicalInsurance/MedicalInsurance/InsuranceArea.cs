/*
 * Lists insurance regions; Unknow is zero, so it is the default value.
 */
namespace Galvivel.Windows.MedicalInsurance.MedicalInsurance;

public enum InsuranceArea
{
    Unknow,
    HeiLongJiang,
    ChongQing,
    SiChuan,
    ShanDong,
    JiLin,
    GuiZhou,
    NeiMengGu,
    ShanXi,
    AnHui,
    GuangXi
}
