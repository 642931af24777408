/*
 * Result of an SMS verification request, holding the verification id, status code, message, phone,
 * raw request and response text, and the SMS code.
 */
namespace Galvivel.Windows.Models.HttpInput.Login
{
    /// <summary>验证码结果</summary>
    public class VerificationCodeResultModel
    {
        /// <summary>验证唯一ID</summary>
        public string caid { get; set; }
        public string code { get; set; }
        public string msg { get; set; }
        public string phone { get; set; }
        public string requestMessage { get; set; }
        public string responseMessage { get; set; }
        public string smsCode { get; set; }
    }
}
