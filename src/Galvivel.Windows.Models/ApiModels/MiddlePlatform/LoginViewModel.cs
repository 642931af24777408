/*
 * Holds the login result returned by the platform: account and user ids, owning organisation,
 * names, role, phone, token, session key and version. createTime is typed as object, so it accepts
 * any JSON shape. isWeakPassword and deleted also differ in type: the first is a string, the
 * second a bool.
 */
namespace Galvivel.Windows.Models.ApiModels.MiddlePlatform
{
    public class LoginViewModel
    {
        public string id { get; set; }
        public string caid { get; set; }
        public string code { get; set; }
        public string msg { get; set; }
        public string accountId { get; set; }
        public string userId { get; set; }

        public string dataOwnerOrgId { get; set; }
        public string userName { get; set; }
        public string roleName { get; set; }
        public string realName { get; set; }
        public string unionid { get; set; }
        public string phone { get; set; }
        public string password { get; set; }

        public bool deleted { get; set; }

        public string smsCode { get; set; }

        public object createTime { get; set; }

        public string token { get; set; }
        public string version { get; set; }

        public string sessionKey { get; set; }
        public string isWeakPassword { get; set; }  
    }
}
