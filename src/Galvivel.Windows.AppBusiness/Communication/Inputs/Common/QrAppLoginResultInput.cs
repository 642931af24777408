/*
 * QR login result sent from an app. It derives from BaseData so it can sit as the data part of a
 * bridge message, and it carries the login state, the scanned code used to match the account, and
 * a token for checking.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.BaseModel;

namespace Galvivel.Windows.AppBusiness.Communication.Inputs.Common
{
    public class QrAppLoginResultInput : BaseData
    {
        /// <summary>
        /// 登录code带details
        /// </summary>
        public string qrCodeState { get; set; }

        /// <summary>
        ///验证二维转后的值 验证是否同一个账号
        /// </summary>
        public string qrCode { get; set; }

        /// <summary>
        /// 校验token
        /// </summary>
        public string token { get; set; }
    }
}
