/*
 * Defines three login requests on top of the base product ids. The first uses a login code,
 * password and user name, the second a code with a login type, and the third a visitor uuid. Only
 * the first and third carry a terminal type.
 */
namespace Galvivel.Windows.Models.ApiModels.MiddlePlatform
{
    public class LoginInput : BaseInputModel
    {
        public string loginCode { get; set; }

        public string password { get; set; }

        public string userName { get; set; }
        public string terminalType { get; set; }
    }

    public class WechatLoginInput : BaseInputModel
    {


        public string code { get; set; }

        public string loginType { get; set; }
    }


    public class VisitorLoginInput : BaseInputModel
    {
        public string uuid { get; set; }
        public string terminalType { get; set; }
    }


}
