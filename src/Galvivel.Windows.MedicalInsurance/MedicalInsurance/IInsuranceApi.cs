/*
 * Contract for an insurance interface: general, download, upload, voucher and prescription calls,
 * card reading, initialization, sign-in and release.
 */
using Galvivel.Windows.MedicalInsurance.MedicalInsurance.Entitys;

namespace Galvivel.Windows.MedicalInsurance.MedicalInsurance;

public interface IInsuranceApi
{
    /// <summary>
    /// Returns an int status and hands the response back through the out parameter, while the other
    /// calls return wrapped output objects.
    /// </summary>
    int DoBusinessHandle(InsuranceApiInput input, out InsuranceApiOutput output);
    InsuranceOutput<string> DownloadBusinessHandle(InsuranceApiInput input, string fileName);
    InsuranceOutput<object> UploadBusinessHandle(InsuranceApiInput input);
    ElectronicVoucherOutput<object> EVBusinessHandle(InsuranceApiInput input);
    ElectronicPrescriptionOutput<object> EPBusinessHandle(InsuranceApiInput input);
    InsuranceOutput<object> ReadCard(object input);
    InsuranceOutput<object> Init();
    void DLLDispose();
    InsuranceApiOutput SignIn(InsuranceApiInput input);
}
