/*
 * Request bodies for registration, password reset and SMS code requests. The two code request
 * classes have identical fields but remain separate types.
 */
using Galvivel.Windows.Contract.Enums;
using Galvivel.Windows.Models;

namespace Galvivel.Windows.Models.HttpInput.Login
{
    public class RegisterInput
    {
        public string password { get; set; }
        public string source { get; set; }
        public string smsCode { get; set; }
        public string cellphone { get; set; }
        public string name { get; set; }
		/// <summary>
		/// Defaults to a fixed type identifier, so every registration sends it unless a caller
		/// overwrites it.
		/// </summary>
		public string humanType { get; set; } = "4c07e9e6601d464297b44e023f4f11f8";
        /// <summary>
        /// The token flag, isAuto and type default to true, 1 and 1, so a freshly built instance
        /// already sends these three values.
        /// </summary>
        public bool isNeedToken { get; set; } = true;
        public int isAuto { get; set; } =1;
        public int type { get; set; } = 1;
    }

    /// <summary>
    /// Reset request pairs the new password and its confirmation with the phone code and user name.
    /// </summary>
    public class ResetPasswordInput
    {
        public string pwd { get; set; }
        public string newPwdCon { get; set; }
        public string phoneCode { get; set; }
        public string userName { get; set; }
    }
    public class RetrievePasswordVerificationCodeInput
    {
        public string phone { get; set; }
        public string productId { get; set; }
        public string terminalType { get; set; }
        public string smsSign { get; set; }
    }
     
    public class CreateAccountVerificationCodeInput
    {
        public string phone { get; set; }
        public string productId { get; set; }
        public string terminalType { get; set; }
        public string smsSign { get; set; }
    }
}
