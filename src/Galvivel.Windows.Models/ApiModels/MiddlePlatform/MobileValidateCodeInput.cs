/*
 * Requests an SMS validation code for a phone, with terminal type and signature.
 */
namespace Galvivel.Windows.Models.ApiModels.MiddlePlatform
{
    public class MobileValidateCodeInput : BaseInputModel
    {
        public string phone { get; set; }
        public string terminalType { get; set; }
        public string smsSign { get; set; }
    }
}
