/*
 * Input model with a single string, encryptData.
 */
namespace Galvivel.Windows.AppBusiness.Communication.Inputs.Common
{
    public class NPrintInvoiceModel
    {
        public string encryptData { get; set; }
    }
}
