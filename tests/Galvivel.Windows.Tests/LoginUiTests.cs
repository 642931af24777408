/*
 * Drives the login, registration, password-reset, phone-binding, startup, user-setting and
 * insurance forms through their own buttons and handlers, with the shared gateway host acting as
 * the server. Each test shows a form, fills inputs with Type, presses buttons with Click, then
 * checks the messages gathered by Dialogs, label texts, DialogResult, config state and the gateway
 * log. SMS flows go through GetSmsCode, which arms PassVerifyBoxWhenShown before the click so the
 * human-verification box gets a page-call answer, then reads the code back from the gateway.
 * Dispose closes the open forms and resets login, offline flag and client type on
 * AppBaseConfig.Instance, so one test's session does not carry into the next.
 */
using Galvivel.Windows.AppCommon;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.CefBrowser;
using Galvivel.Windows.Common;
using Galvivel.Windows.Common.Utils;
using Galvivel.Windows.Contract.Enums;
using Galvivel.Windows.Contract.Models.LocalModel;
using Galvivel.Windows.MedicalInsurance.MedicalInsurance;
using Galvivel.Windows.Service.Apis;
using Galvivel.Windows.Service.Database;
using Galvivel.Windows.Service.Network;
using Galvivel.Windows.TIMSdk;
using Galvivel.Windows.UICommon.UIFrames.Forms;
using Galvivel.Windows.UIControl;
using Galvivel.Windows.UIControl.Controls;
using Newtonsoft.Json;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;
using Label = System.Windows.Forms.Label;
using Timer = System.Windows.Forms.Timer;
using static Galvivel.Windows.Tests.FormHelper;

namespace Galvivel.Windows.Tests
{
    /// <summary>
    /// 登录、注册、找回密码、绑定手机、启动、设置各窗体，经窗体自己的处理函数，以网关替身为服务端
    /// </summary>
    public class LoginUiTests : IDisposable
    {
        private readonly AppBaseConfig config = TestConfig.Services();
        private readonly GatewayHost gateway = GatewayHost.Shared;
        /// <summary>
        /// Shared by the preset accounts 13800000001 and 13800000002 and by accounts registered
        /// directly through CommonApi; AccountId and the direct SmsDoLogin calls log in with it.
        /// </summary>
        private const string Password = "Galvivel@123";

        public void Dispose()
        {
            // ToList takes a snapshot first, because disposing a form removes it from
            // Application.OpenForms and enumerating the live collection while it changes would
            // throw.
            foreach (var form in Application.OpenForms.Cast<Form>().ToList()) form.Dispose();
            AppBaseConfig.Instance.LoginInfo = null;
            AppBaseConfig.Instance.OfflineLogin = false;
            AppBaseConfig.Instance.ClientType = AppClientType.CloudConsultingRoom;
        }

        /// <summary>
        /// Next has an exclusive upper bound, so the suffix always has eight digits, e.g. 12345678
        /// gives "13912345678". A fresh number lets register and bind flows create an account that
        /// does not exist yet.
        /// </summary>
        private static string NewPhone() => "139" + new Random().Next(10000000, 99999999);

        private static T Show<T>(T form) where T : Form
        {
            form.Show();
            // Pumps pending window messages so Load and Shown handlers have run before the test
            // reads or changes the form.
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Sets Text on the named LInputBox directly, as if the user had typed it; no key events
        /// are raised.
        /// </summary>
        private static void Type(Form form, string field, string text) => Get<LInputBox>(form, field).Text = text;

        /// <summary>
        /// PerformClick raises the button's Click synchronously, so the handler, and any dialogs it
        /// opens, finish before this returns.
        /// </summary>
        private static void Click(Form form, string button) => Get<Button>(form, button).PerformClick();

        /// <summary>页面调用：GalvivelJsApi.webCallAppV2(json)</summary>
        private static void PageCall(ChromiumWebBrowser browser, string command, object data)
        {
            // Builds the version 2.0 envelope: a random sn in "n" format (32 hex digits, no
            // dashes), and args holding an empty config plus the caller's data.
            var json = JsonConvert.SerializeObject(new { version = "2.0", command, sn = Guid.NewGuid().ToString("n"), args = new { config = new { }, data } });
            // The JSON text is serialized a second time to turn it into a quoted, escaped
            // JavaScript string literal. The page function therefore receives the whole envelope
            // as one string argument.
            browser.RunPageCall("GalvivelJsApi.webCallAppV2(" + JsonConvert.SerializeObject(json) + ")");
        }

        /// <summary>屏幕上一块区域里亮（不是黑的）的像素所占比例</summary>
        private static double Lit(Rectangle area)
        {
            // Samples every 4th pixel in each direction. An 8x8 area gives x and y in {0, 4}, so 4
            // samples. An empty area leaves all at 0, and 0.0/0 yields NaN.
            using (var shot = new Bitmap(area.Width, area.Height))
            {
                // CopyFromScreen reads what is actually on screen, so windows lying over the area
                // count, unlike a control drawing itself.
                using (var g = Graphics.FromImage(shot)) g.CopyFromScreen(area.Location, Point.Empty, area.Size);
                int lit = 0, all = 0;
                for (int x = 0; x < shot.Width; x += 4)
                    for (int y = 0; y < shot.Height; y += 4, all++)
                        if (shot.GetPixel(x, y).GetBrightness() > 0.2) lit++;
                // Brightness above 0.2 counts as lit; the result is the lit share of the sampled
                // pixels, from 0 to 1.
                return (double)lit / all;
            }
        }

        /// <summary>标签把文字画出来了：画出的位图里有其文字颜色的像素</summary>
        private static bool TextDrawn(Control label)
        {
            using (var bitmap = new Bitmap(label.Width, label.Height))
            {
                // DrawToBitmap renders the control through its own painting, independent of what
                // covers it on screen.
                label.DrawToBitmap(bitmap, new Rectangle(Point.Empty, label.Size));
                var fore = label.ForeColor;
                for (int x = 0; x < bitmap.Width; x++)
                    for (int y = 0; y < bitmap.Height; y++)
                    {
                        var p = bitmap.GetPixel(x, y);
                        // Summed RGB distance below 60 counts as text colour. For ForeColor
                        // (0,0,0), a pixel (20,20,10) sums to 50 and matches. The scan stops at
                        // the first match.
                        if (Math.Abs(p.R - fore.R) + Math.Abs(p.G - fore.G) + Math.Abs(p.B - fore.B) < 60) return true;
                    }
                return false;
            }
        }

        /// <summary>
        /// Written inside the WhenShown callback and read by GetSmsCode after the click returns;
        /// PassVerifyBoxWhenShown resets it to false each time it is armed.
        /// </summary>
        private static bool verifyBoxOnScreen;

        /// <summary>人机验证框打开后（记下它是否真的显示在盖住窗体的黑色遮罩上），验证页把结果（表单类型取自页面地址）交回客户端</summary>
        private static void PassVerifyBoxWhenShown(Form under)
        {
            verifyBoxOnScreen = false;
            // The first lambda waits until the box's browser field is set, since the callback
            // needs that browser to answer the page call.
            WhenShown<FrmVerifyBox>(box => Get<ChromiumWebBrowser>(box, "browser") != null, box =>
            {
                // Polls up to 3000 ms for two things at once: the 8x8 patch at the underlying
                // form's top-left must be fully dark (the mask covers it), and more than half of
                // the box's bounds must be lit (the box is painted above the mask).
                verifyBoxOnScreen = Until(() => Lit(new Rectangle(under.Location, new Size(8, 8))) == 0 && Lit(box.Bounds) > 0.5, 3000);
                // Group 1 captures the word characters after "form=" in the box's url. With no
                // such parameter, Value is an empty string.
                var form = Regex.Match(Get<string>(box, "url"), "form=(\\w+)").Groups[1].Value;
                // Answers as the verification page would, with code "0" and a token. The client
                // then requests the SMS code from the gateway.
                PageCall(Get<ChromiumWebBrowser>(box, "browser"), "cmdH5VerifyHumanResult", new { code = "0", form, requestId = "r1", token = "human-token" });
            });
        }

        /// <summary>点获取验证码，过人机验证，返回网关替身发出的短信验证码</summary>
        private string GetSmsCode(Form form, string phone)
        {
            // Armed before the click, because the verify box opens while the click is being
            // handled.
            PassVerifyBoxWhenShown(form);
            // On this path the click must raise no message box at all.
            Assert.Empty(Dialogs(() => Click(form, "btnGetValidateCode")));
            Assert.True(verifyBoxOnScreen);
            // After a sent code the button stays disabled and timer1 runs the countdown; the SMS
            // test later ticks it down by hand.
            Assert.False(Get<Button>(form, "btnGetValidateCode").Enabled);
            Assert.True(Get<Timer>(form, "timer1").Enabled);
            return gateway.LastSmsCode(phone);
        }

        /// <summary>
        /// Logs in through the API rather than the form to learn the account id the form is
        /// expected to store; the "" and 1 arguments match every other direct SmsDoLogin call here.
        /// </summary>
        private string AccountId(string phone) => CommonApi.SmsDoLogin(config.ClientType, phone, Password, "", 1).InnerData.id;

        [Fact]
        public void FrmLogin_Password_EmptyPhoneAndWrongPasswordShowMessages_RememberedLoginFillsFieldsNextTime_LoginIsLogged()
        {
            // 程序启动时接上的登录事件：登录结果记入日志
            typeof(ApplicationBase).GetMethod("InitAppEventAndBaseInfo", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            // InitAppEventAndBaseInfo also wires logout, exit, restart and secret-key handlers.
            // They are cleared so only the login logging stays active in the test process.
            AppEvent.AppLogout = null;
            AppEvent.AppExit = null;
            AppEvent.AppRestart = null;
            AppEvent.ReSetSecretKey = null;
            var login = Show(new FrmLogin(config.ClientType, "Galvivel 医生工作台", "workbench"));
            Type(login, "txtUserName", "");
            Assert.Equal(new[] { "请输入手机号" }, Dialogs(() => Click(login, "btnLogin")));
            Type(login, "txtUserName", "13800000001");
            Type(login, "txtPassword", "Wrong@123");
            // A wrong password is reported on lblMessage, not in a dialog. The next assertion
            // checks that the label really paints its text, not just holds it.
            Assert.Empty(Dialogs(() => Click(login, "btnLogin")));
            Assert.Equal("用户名或密码错误", Get<Label>(login, "lblMessage").Text);
            Assert.True(TextDrawn(Get<Label>(login, "lblMessage")));
            // DialogResult None means the form stayed open after the failed login.
            Assert.Equal(DialogResult.None, login.DialogResult);

            Type(login, "txtPassword", Password);
            Get<CheckBox>(login, "cbRememberPassword").Checked = true;
            Click(login, "btnLogin");
            Assert.Equal(DialogResult.OK, login.DialogResult);
            Assert.Equal(AccountId("13800000001"), config.LoginInfo.id);
            // Polled, because the login log entry may reach the gateway after the click returns.
            // The line must hold the endpoint, the AppLogin tag and the success text together.
            Assert.True(Until(() => File.ReadLines(Path.Combine(gateway.StateDir, "gateway.log")).Any(l => l.Contains("/log/sendAppErrorLog") && l.Contains("AppLogin") && l.Contains("登录成功"))));

            // Not shown: the constructor alone is expected to fill in the remembered phone,
            // password and checkbox.
            var next = new FrmLogin(config.ClientType, "Galvivel 医生工作台", "workbench");
            Assert.Equal(("13800000001", Password, true), (Get<LInputBox>(next, "txtUserName").Text, Get<LInputBox>(next, "txtPassword").Text, Get<CheckBox>(next, "cbRememberPassword").Checked));
        }

        [Fact]
        public void FrmLogin_Sms_VerifyBoxResultSendsCode_CountdownRunsOut_CodeLogsIn()
        {
            var login = Show(new FrmLogin(config.ClientType, "Galvivel 医生工作台", "workbench"));
            // Switches the form to SMS-code login, so btnGetValidateCode and txtValidateCode are
            // the fields in use.
            Click(login, "btnVerification");
            Type(login, "txtUserName", "");
            Assert.Equal(new[] { "请输入手机号" }, Dialogs(() => Click(login, "btnGetValidateCode")));
            Type(login, "txtUserName", "13800000002");

            var code = GetSmsCode(login, "13800000002");
            // The countdown text is set on a timer tick, so it is polled for up to 3000 ms.
            Assert.True(Until(() => Get<Button>(login, "btnGetValidateCode").Text == "60 秒后重新获取", 3000));
            Type(login, "txtValidateCode", "000000");
            Click(login, "btnLogin");
            // A wrong code keeps the form open with an inline message, the same way as a wrong
            // password.
            Assert.Equal("验证码错误或已过期", Get<Label>(login, "lblMessage").Text);
            Type(login, "txtValidateCode", code);
            Click(login, "btnLogin");
            Assert.Equal(DialogResult.OK, login.DialogResult);
            Assert.Equal(AccountId("13800000002"), config.LoginInfo.id);

            // 60 秒后可重新获取：同一个验证框再次显示，发出新的验证码
            Get<Timer>(login, "timer1").Stop();
            // The real timer is stopped so it cannot tick in between. Sixty direct calls to
            // timer1_Tick then run the 60-second countdown to its end.
            for (int i = 0; i < 60; i++) Call(login, "timer1_Tick", null, EventArgs.Empty);
            Assert.Equal(("重新获取", true), (Get<Button>(login, "btnGetValidateCode").Text, Get<Button>(login, "btnGetValidateCode").Enabled));
            // A second verification round must produce a code different from the first.
            Assert.NotEqual(code, GetSmsCode(login, "13800000002"));
        }

        [Fact]
        public void FrmRegister_NewAccountLogsIn_FrmRetrievePassword_ResetsItsPassword()
        {
            var phone = NewPhone();
            var register = Show(new FrmRegister(config.ClientType, "Galvivel 医生工作台", "workbench"));
            Type(register, "txtUserName", phone);
            var code = GetSmsCode(register, phone);
            Type(register, "txtValidateCode", code);
            Type(register, "txtPassword", "abcdefgh");
            Type(register, "txtRePassword", "abcdefgh");
            // Both fields hold "abcdefgh", so only the password rule can fail here.
            Assert.Equal(new[] { "密码不符合规则，请修改后重试!" }, Dialogs(() => Click(register, "btnRegister")));
            Type(register, "txtPassword", "Reg@2024x");
            // The new password passes the rule while txtRePassword still holds the old text, so
            // only the mismatch message is expected.
            Assert.Equal(new[] { "两次输入密码不一致，请修改后重试!" }, Dialogs(() => Click(register, "btnRegister")));
            Type(register, "txtRePassword", "Reg@2024x");
            Assert.Equal(new[] { "注册成功!" }, Dialogs(() => Click(register, "btnRegister")));
            Assert.Equal(DialogResult.OK, register.DialogResult);

            // The just-registered password must log in through the ordinary login form.
            var login = Show(new FrmLogin(config.ClientType, "Galvivel 医生工作台", "workbench"));
            Type(login, "txtUserName", phone);
            Type(login, "txtPassword", "Reg@2024x");
            Click(login, "btnLogin");
            Assert.Equal(DialogResult.OK, login.DialogResult);

            var retrieve = Show(new FrmRetrievePassword(config.ClientType, "Galvivel 医生工作台", "workbench"));
            Type(retrieve, "txtUserName", phone);
            code = GetSmsCode(retrieve, phone);
            Type(retrieve, "txtValidateCode", code);
            Type(retrieve, "txtPassword", "New@2024x");
            Type(retrieve, "txtRePassword", "New@2024x");
            Assert.Equal(new[] { "重置密码成功!" }, Dialogs(() => Click(retrieve, "btnChange")));
            Assert.Equal(DialogResult.OK, retrieve.DialogResult);
            // After the reset the old password must fail and the new one succeed, checked directly
            // against the API.
            Assert.False(CommonApi.SmsDoLogin(config.ClientType, phone, "Reg@2024x", "", 1).Success);
            Assert.True(CommonApi.SmsDoLogin(config.ClientType, phone, "New@2024x", "", 1).Success);
        }

        [Fact]
        public void FrmLogin_QrLoginOfUnboundWechat_FrmBindPhoneBindsItAndLogsIn()
        {
            var phone = NewPhone();
            // The account is created through the API first, so the bind form later links the
            // WeChat identity to an existing phone.
            CommonApi.GetCreateAccountValidateCode(phone);
            Assert.True(CommonApi.Registere(phone, Password, gateway.LastSmsCode(phone)).Success);
            var login = Show(new FrmLogin(config.ClientType, "Galvivel 医生工作台", "workbench"));
            var qrBrowser = Get<ChromiumWebBrowser>(login, "_qrBrowser");
            // The QR browser must load the gateway's qrlogin page.
            Assert.Equal(gateway.Url + "/files/qrlogin/index.html", qrBrowser.Address);

            // 扫码的微信未绑定手机号（9999）：打开绑定手机窗口，绑定后以其登录结果登录
            WhenShown<FrmBindPhone>(bind => true, bind =>
            {
                Type(bind, "txtUserName", phone);
                Type(bind, "txtValidateCode", GetSmsCode(bind, phone));
                Assert.Equal(new[] { "绑定成功!" }, Dialogs(() => Click(bind, "btnBind")));
            });
            // success false with errorCode and innerData.code "9999" is the unbound-WeChat case;
            // the unionid embeds the phone so the assertion can match it later.
            PageCall(qrBrowser, "cmdQrLogin", new { result = new { opFlag = true, serviceResult = new { success = false, errorCode = "9999", innerData = new { code = "9999", unionid = "wx-union-" + phone } } } });
            Assert.Equal(DialogResult.OK, login.DialogResult);
            var account = CommonApi.SmsDoLogin(config.ClientType, phone, Password, "", 1).InnerData;
            // The account now carries that unionid, and the logged-in id is that same account.
            Assert.Equal(("wx-union-" + phone, account.id), (account.unionid, config.LoginInfo.id));
        }

        [Fact]
        public void FrmLoginNoTab_QrLoginOfWeakPasswordAccount_AsksToResetThePasswordInsteadOfLoggingIn()
        {
            var login = Show(new FrmLoginNoTab(config.ClientType, "Galvivel 医生工作台", "workbench"));
            var retrieveOpened = false;
            // The reset form is closed at once, so the test continues without driving it.
            WhenShown<FrmRetrievePassword>(f => true, f => { retrieveOpened = true; f.Close(); });
            // A successful QR login, but with isWeakPassword "1".
            var weak = new { result = new { opFlag = true, serviceResult = new { success = true, innerData = new { id = "u1", token = "t1", isWeakPassword = "1" } } } };
            Assert.Equal(new[] { "您的密码过于简单，请重设后再登录" }, Dialogs(() => PageCall(Get<ChromiumWebBrowser>(login, "_qrBrowser"), "cmdQrLogin", weak)));
            Assert.True(retrieveOpened);
            // The weak-password path must not complete the login.
            Assert.NotEqual(DialogResult.OK, login.DialogResult);
        }

        [Fact]
        public void FrmCloudConsultingRoomLogin_OnlineLoginAndStartup_RemembersLogin_ThenOfflineLoginAndStartup()
        {
            var dir = CommonUtils.GetApplicationDirectory();
            // Deleted so no login remembered by an earlier test pre-fills this form.
            File.Delete(Path.Combine(dir, "userInfo.json"));
            Directory.CreateDirectory(Path.Combine(dir, "Download", "Update"));
            Directory.CreateDirectory(Path.Combine(dir, "Update"));
            // Stages a downloaded update file; loading the form must copy it into the Update
            // directory.
            File.WriteAllText(Path.Combine(dir, "Download", "Update", "loginui.txt"), "new");
            // Forces the private connected flag to true, so the first login takes the online path.
            typeof(NetStatusService).GetField("_isConnected", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(NetStatusService.GetInstance(), true);
            // Initialises the IM SDK with this app id unless the status call already returns 1; a
            // successful init must report Code 0.
            if (NativeTIm.TIMGetLoginStatus() != 1) Assert.Equal(0, TImSdkService.GetInstance.InitTImSdk(1400000001).Code);
            try
            {
                // 窗体加载时拷入下载好的升级文件；“忘记密码”打开找回密码
                var login = Show(new FrmCloudConsultingRoomLogin(AppClientType.CloudConsultingRoom, "云诊室", "workbench"));
                Assert.Equal("new", File.ReadAllText(Path.Combine(dir, "Update", "loginui.txt")));
                var retrieveOpened = false;
                WhenShown<FrmRetrievePassword>(f => true, f => { retrieveOpened = true; f.Close(); });
                // OnClick is invoked by reflection, since a Label has no PerformClick.
                Call(Get<Label>(login, "lblRetrievePassword"), "OnClick", EventArgs.Empty);
                Assert.True(retrieveOpened);

                Click(login, "btnLogin");
                // With an empty user name the error shows on lblErrorMessage instead of in a
                // dialog.
                Assert.Equal("请输入手机号/账号", Get<Label>(login, "lblErrorMessage").Text);
                Type(login, "txtUserName", "13800000002");
                Type(login, "txtPassword", Password);
                Get<CheckBox>(login, "cbRememberPassword").Checked = true;
                Click(login, "btnLogin");
                Assert.Equal(DialogResult.OK, login.DialogResult);
                // Of the log lines that are either the login request or the timestamp query, the
                // last must be the timestamp query, so the query came after the login.
                Assert.Contains("QueryServerUnixTimestamp", File.ReadLines(Path.Combine(gateway.StateDir, "gateway.log")).Last(l => l.Contains("/uaapi/user/dologin") || l.Contains("QueryServerUnixTimestamp")));

                // 在线启动：登录后配置，并为离线登录存下快照
                Assert.Equal(DialogResult.OK, ShowStartup());
                Assert.Equal("李药师", config.UserInfo.name);
                Assert.Contains("李药师", DbService.GetInstance().QueryOfflineData());

                // 下次打开：记住的账号、密码和机构
                login = new FrmCloudConsultingRoomLogin(AppClientType.CloudConsultingRoom, "云诊室", "workbench");
                Assert.Equal(("13800000002", Password, true, "城西大药房"), (Get<LInputBox>(login, "txtUserName").Text, Get<LInputBox>(login, "txtPassword").Text, Get<CheckBox>(login, "cbRememberPassword").Checked, Get<Label>(login, "lbOrg").Text));

                // 断网：确认后离线登录，启动从快照恢复配置
                var net = NetStatusService.GetInstance();
                // Runs the real network monitor until it reports disconnected (up to 20000 ms),
                // then stops it so the flag keeps that value.
                net.Start();
                Assert.True(Until(() => !net.IsConnected, 20000));
                net.Stop();
                Show(login);
                Assert.Equal(new[] { "系统检查您已断网，是否离线登录？" }, Dialogs(() => Click(login, "btnLogin")));
                Assert.Equal(DialogResult.OK, login.DialogResult);
                Assert.True(config.OfflineLogin);
                // Cleared so that offline startup has to restore the user info from the snapshot.
                AppBaseConfig.Instance.UserInfo = null;
                Assert.Equal(DialogResult.OK, ShowStartup());
                Assert.Equal("李药师", AppBaseConfig.Instance.UserInfo.name);
                // 主窗体按快照里的工具栏列出菜单
                var menu = Get<LMenu>(Show(new FrmMain()), "menuList");
                // The main form's menu must have at least one item when built offline.
                Assert.NotEmpty(Enumerable.Range(0, menu.Items.Count).Select(i => menu.Items[i].Text));
            }
            finally
            {
                // Restores the connected flag, the config instance and the SDK, and removes the
                // staged update directories, whether or not the test failed.
                typeof(NetStatusService).GetField("_isConnected", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(NetStatusService.GetInstance(), true);
                AppBaseConfig.SetOfflineInstance(config);
                TImSdkService.GetInstance.UnInitTImSdk();
                Directory.Delete(Path.Combine(dir, "Download"), true);
                Directory.Delete(Path.Combine(dir, "Update"), true);
            }
        }

        private static DialogResult ShowStartup()
        {
            var result = DialogResult.None;
            // ShowDialog blocks until startup closes; it runs inside Dialogs so message boxes
            // raised during startup are handled, and the closure captures the result.
            Dialogs(() => result = new FrmStartup(AppClientType.CloudConsultingRoom).ShowDialog());
            return result;
        }

        [Fact]
        public void FrmUserSetting_SavesBusinessIdThatSurvivesTheClinicWrittenAfterLogin()
        {
            // Starts without userInfo.json, so both fields are empty and the empty-field check
            // fires.
            File.Delete(Path.Combine(CommonUtils.GetApplicationDirectory(), "userInfo.json"));
            var setting = Show(new FrmUserSetting());
            Assert.Equal(new[] { "商业ID和名称不能为空" }, Dialogs(() => Click(setting, "btnChange")));
            Type(setting, "txtUserID", "biz-001");
            Type(setting, "txtUserName", "城西门店");
            Click(setting, "btnChange");
            Assert.Equal(DialogResult.OK, setting.DialogResult);

            // 登录后取当前机构时同一文件记下诊所名：商业ID与名称仍在
            var login = CommonApi.SmsDoLogin(config.ClientType, "13800000002", Password, "", 1);
            config.LoginInfo = new LoginInfoModel { id = login.InnerData.id, token = login.InnerData.token };
            CommonApi.QueryDoctorOrganize();
            CommonApi.QueryYgjCurrentLoginHumanInfoByToken();
            Assert.Equal("城西大药房", CommonUtils.ReadConfig<SuperDogInfoModel>("userInfo.json").Clinic);
            var userInfo = ApplicationBase.ReadConfig<UserInfoModel>("userInfo.json");
            // The business id and name written earlier must survive that later write.
            Assert.Equal(("biz-001", "城西门店"), (userInfo.id, userInfo.name));
        }

        [Fact]
        public void FrmInsuranceLogin_LogsInWithDbAccount_FrmInsuranceSettings_SavesAndShowsSettings()
        {
            // Constructed only for the setup its constructor performs before the insurance forms
            // are used.
            _ = new InsuranceTests();
            // The settings file sits in UserConfig beside the assembly containing ConfigHelper and
            // is deleted in finally.
            var settingsFile = Path.Combine(Path.GetDirectoryName(typeof(ConfigHelper).Assembly.Location), "UserConfig", "insuranceSettings.json");
            try
            {
                var login = Show(new FrmInsuranceLogin(config.ClientType, "医保", "workbench"));
                Assert.Equal(new[] { "请输入账号和密码" }, Dialogs(() => Click(login, "btnLogin")));
                Type(login, "txtAccount", "yb001");
                Type(login, "txtPassword", "wrong");
                Assert.Equal(new[] { "登录失败！" }, Dialogs(() => Click(login, "btnLogin")));
                Type(login, "txtPassword", "Yb@001");
                Click(login, "btnLogin");
                Assert.Equal(DialogResult.OK, login.DialogResult);
                Assert.Equal(("yb001", "P22010000001"), (InsuranceContext.Instance.InsuranceSetting.Account, InsuranceContext.Instance.InsuranceSetting.InsureCode));

                // 登录窗体上的“医保设置”打开设置窗体
                WhenShown<FrmInsuranceSettings>(f => true, settings =>
                {
                    Type(settings, "textInsureCode", "X123");
                    Type(settings, "textInstitutionName", "城西大药房");
                    Type(settings, "textInstitutionId", "inst-01");
                    Type(settings, "textInsuranceApiUrl", gateway.Url + "/insurance");
                    Type(settings, "textElectronicVoucherUrl", gateway.Url + "/insurance/ev/localQrCodeQuery");
                    Type(settings, "textElectronicPrescriptionUrl", gateway.Url + "/insurance/epc/api");
                    Get<ComboBox>(settings, "comArea").SelectedValue = "GuangXi";
                    Get<ComboBox>(settings, "comInstitutionType").SelectedValue = "1";
                    // "X123" must be rejected as a malformed institution code, leaving the
                    // settings form open.
                    Assert.Equal(new[] { "请输入正确的医保机构编码！" }, Dialogs(() => Click(settings, "btnRegister")));
                    Type(settings, "textInsureCode", "H22010000002");
                    Click(settings, "btnRegister");
                    Assert.Equal(DialogResult.OK, settings.DialogResult);
                });
                // The link handler is invoked by reflection with a null link; the settings
                // callback runs when the form opens.
                Call(Get<LinkLabel>(login, "lnkSettings"), "OnLinkClicked", new LinkLabelLinkClickedEventArgs(null));
                Assert.Equal((InsuranceArea.GuangXi, DataSourceType.Clinic), (InsuranceContext.Instance.InsuranceSetting.Area, InsuranceContext.Instance.InsuranceSetting.DataSourceType));

                var shown = new FrmInsuranceSettings();
                // A newly constructed settings form must show the saved code, institution id, area
                // and institution type.
                Assert.Equal(("H22010000002", "inst-01", "GuangXi", "1"), (Get<LInputBox>(shown, "textInsureCode").Text, Get<LInputBox>(shown, "textInstitutionId").Text, (string)Get<ComboBox>(shown, "comArea").SelectedValue, (string)Get<ComboBox>(shown, "comInstitutionType").SelectedValue));
            }
            finally
            {
                File.Delete(settingsFile);
                // Resets the insurance config to JiLin and logs in the shared insurance session
                // again, so later tests start from that state.
                InsuranceConfigSettings.InitConfigSettings(InsuranceArea.JiLin, "1.0.0", 100);
                new InsuranceService().DoLogin(new Models.HttpInput.Login.LoginInputModel { userName = "yb001", password = "Yb@001" }, UserLoginType.SuperDog);
            }
        }
    }
}
