namespace Galvivel.Windows.MedicalInsurance.MedicalInsurance;

/// <summary>
/// 数据源类型
/// </summary>
public enum DataSourceType
{
    /// <summary>
    /// Numbering starts at 1, so default(DataSourceType) matches no member.
    /// </summary>
    Clinic = 1,
    Pharmacy = 2
}
