/*
 * Request bodies for binding a phone number with an SMS code. The confirm variant keeps every bind
 * field and adds confirmStatus.
 */
using Galvivel.Windows.Models;

namespace Galvivel.Windows.Models.HttpInput.Login
{
    public class BindPhoneInput
    {
        public string phone { get; set; }
        public string smsCode { get; set; }
        public string unionid { get; set; }
        /// <summary>
        /// 1：门户PC客户端,2:安卓客户端 3:IOS APP,4 H5客户端
        /// </summary>
        public string terminalType { get; set; }
        public string productId { get; set; }
    }

    /// <summary>
    /// Inherits all five bind fields, so a confirm request sends the same names plus the status
    /// flag.
    /// </summary>
    public class BindPhoneConfirmInput : BindPhoneInput
    {
        /// <summary>
        ///手机号是否存在 0•不存在1•存在
        /// </summary>
        public int confirmStatus { get; set; }
    }
}
