/*
 * Lists two database kinds; Sqlite is zero, so it is the default value.
 */
namespace Galvivel.Windows.MedicalInsurance.MedicalInsurance;

public enum DBType
{
    Sqlite,
    MySql
}
