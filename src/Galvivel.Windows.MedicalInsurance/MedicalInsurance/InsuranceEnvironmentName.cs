/*
 * Names four environments; Development is zero, so it is the default value.
 */
namespace Galvivel.Windows.MedicalInsurance.MedicalInsurance;

public enum InsuranceEnvironmentName
{
    Development,
    Production,
    Test,
    LocalDevelopment,
}
