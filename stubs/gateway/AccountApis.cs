// STAND-IN (gateway): a plain sign-in stand-in, no real identity provider: /uaapi/user/*, /ca/systemHumanApply,
// /mserver/human|user, /yzsserver/clhi/*. Passwords are compared as the client sends them (MD5), SMS codes go to
// the console and state/gateway.log, tokens are issued at login and dropped at logout.
using Newtonsoft.Json.Linq;

namespace Galvivel.Gateway.Stub
{
    public partial class Gateway
    {
        /// <summary>
        /// Sign-in, SMS, password, phone-binding and organization routes read their fields with
        /// c.S. When a check fails they throw a BizException carrying a code and message; otherwise
        /// they answer from the account JObject that Store finds by phone, and LoginResult adds a
        /// token from Store.IssueToken. Binding a phone that is tied to another unionid, without
        /// confirmation, checks the SMS code with consume false and answers 0011; the confirming
        /// call checks the code again and needs confirmStatus 1. The current organization is the
        /// account's currentOrganizeId among its organizeIds in organizations.json, or else the
        /// first of them.
        /// </summary>
        private JObject LoginResult(JObject account)
        {
            return new JObject
            {
                ["id"] = account["id"],
                ["caid"] = account["caId"],
                ["accountId"] = account["id"],
                ["userId"] = account["id"],
                ["userName"] = account["userName"],
                ["realName"] = account["realName"],
                ["phone"] = account["phone"],
                ["unionid"] = account["unionid"],
                ["code"] = "0",
                ["msg"] = "登录成功",
                ["isWeakPassword"] = "0",
                ["token"] = Store.IssueToken(account)
            };
        }

        private JObject RequireAccount(string phone)
        {
            return Store.FindAccount(phone) ?? throw new BizException("0002", "该手机号未注册");
        }

        private void RequireSms(string phone, string code, bool consume = true)
        {
            if (!Store.CheckSms(phone, code, consume))
            {
                throw new BizException("0003", "验证码错误或已过期");
            }
        }

        private void RegisterAccounts()
        {
            Route("/uaapi/user/sendloginSms", false, c => { RequireAccount(c.S("phone")); Store.SendSms(c.S("phone"), "登录"); return new { code = "0", phone = c.S("phone") }; });
            Route("/uaapi/user/sendSms4loginPwd", false, c => { RequireAccount(c.S("phone")); Store.SendSms(c.S("phone"), "找回密码"); return new { code = "0", phone = c.S("phone") }; });
            Route("/uaapi/user/sendSms4login", false, c => { Store.SendSms(c.S("phone"), "绑定手机"); return new { code = "0", phone = c.S("phone") }; });
            Route("/uaapi/user/sendCreatUserSmslog", false, c =>
            {
                if (Store.FindAccount(c.S("phone")) != null) throw new BizException("0001", "该手机号已注册");
                Store.SendSms(c.S("phone"), "注册");
                return new { code = "0", phone = c.S("phone") };
            });

            Route("/uaapi/user/dologin", false, c =>
            {
                var account = Store.FindAccount(c.S("userName"));
                if (account == null || (string)account["password"] != c.S("password")) throw new BizException("0004", "用户名或密码错误");
                return LoginResult(account);
            });
            Route("/uaapi/user/smsdologinUnPassword", false, c =>
            {
                var account = RequireAccount(c.S("userName"));
                RequireSms(c.S("userName"), c.S("loginCode"));
                return LoginResult(account);
            });
            Route("/uaapi/user/loginPwdforget", false, c =>
            {
                var account = RequireAccount(c.S("userName"));
                RequireSms(c.S("userName"), c.S("phoneCode"));
                if (c.S("pwd") != c.S("newPwdCon")) throw new BizException("0005", "两次输入的密码不一致");
                lock (Store.Sync) account["password"] = c.S("pwd");
                Store.DropTokens((string)account["id"]);
                return true;
            });
            Route("/ca/systemHumanApply/createFromSms", false, c =>
            {
                var phone = c.S("cellphone");
                if (Store.FindAccount(phone) != null) throw new BizException("0001", "该手机号已注册");
                RequireSms(phone, c.S("smsCode"));
                var id = Guid.NewGuid().ToString("n");
                var account = new JObject { ["id"] = id, ["caId"] = id, ["userName"] = phone, ["phone"] = phone, ["password"] = c.S("password"), ["realName"] = c.S("name"), ["organizeIds"] = new JArray() };
                lock (Store.Sync) Store.State.Accounts.Add(account);
                Store.Save();
                return LoginResult(account);
            });
            Route("/uaapi/user/sendSms4Linkmanlogin", false, c => BindPhone(c, false));
            Route("/uaapi/user/confirm4Linkmanlogin", false, c => BindPhone(c, true));

            Route("/mserver/human/selectHumanByToken", true, c => new
            {
                id = (string)c.Account["id"],
                caId = (string)c.Account["caId"],
                name = (string)c.Account["realName"],
                portrait = (string)c.Account["portrait"],
                clinicName = (string)CurrentOrganize(c.Account)?["caOrganizeName"]
            });
            Route("/mserver/user/loseLoginAllByToken", true, c => { Store.DropTokens((string)c.Account["id"]); return true; });

            Route("/yzsserver/clhi/queryStaffOrganize", true, c => Organizations(c.Account));
            Route("/yzsserver/clhi/queryYgjCurrentLoginHumanInfoByToken", true, c => HumanInfo(c.Account));
            Route("/yzsserver/clhi/changeYgjStaffOrganize", true, c =>
            {
                var organizeId = c.S("caOrganizeId") ?? c.S("organizeId");
                if (!Organizations(c.Account).Any(o => (string)o["caOrganizeId"] == organizeId)) throw new BizException("0006", "不是该机构的员工");
                lock (Store.Sync) c.Account["currentOrganizeId"] = organizeId;
                Store.Save();
                return HumanInfo(c.Account);
            });
        }

        /// <summary>
        /// 微信账号绑定手机号：手机号已绑定其他微信时返回 code 0011 询问，确认后改绑
        /// </summary>
        private object BindPhone(Call c, bool confirm)
        {
            var phone = c.S("phone");
            var account = RequireAccount(phone);
            var bound = (string)account["unionid"];
            if (!confirm && !string.IsNullOrEmpty(bound) && bound != c.S("unionid"))
            {
                RequireSms(phone, c.S("smsCode"), false);
                throw new BizException("0011", "该手机号已绑定其他微信，是否继续绑定？", new { code = "0011", phone });
            }
            RequireSms(phone, c.S("smsCode"));
            if (confirm && (int?)c.D["confirmStatus"] != 1) throw new BizException("0012", "已取消绑定");
            lock (Store.Sync) account["unionid"] = c.S("unionid");
            Store.Save();
            return LoginResult(account);
        }

        private List<JObject> Organizations(JObject account)
        {
            var ids = account["organizeIds"]?.Values<string>().ToList() ?? new List<string>();
            return Store.Data<List<JObject>>("organizations.json").Where(o => ids.Contains((string)o["caOrganizeId"])).ToList();
        }

        private JObject CurrentOrganize(JObject account)
        {
            var organizations = Organizations(account);
            return organizations.FirstOrDefault(o => (string)o["caOrganizeId"] == (string)account["currentOrganizeId"]) ?? organizations.FirstOrDefault();
        }

        /// <summary>当前登录人在当前机构的员工信息</summary>
        private object HumanInfo(JObject account)
        {
            var organize = CurrentOrganize(account);
            return new
            {
                id = (string)account["id"],
                caHumanId = (string)account["caId"],
                caDoctorId = (string)account["caId"],
                doctorCaOrganizeId = (string)organize?["caOrganizeId"],
                doctorOrganizeId = (string)organize?["organizeId"],
                staffCaOrganizeId = (string)organize?["caOrganizeId"],
                staffOrganizeId = (string)organize?["organizeId"],
                caOrganizeStaffId = (string)account["id"] + "-" + (string)organize?["organizeId"],
                userType = 1
            };
        }
    }
}
