/*
 * Runs CommonApi end to end against the gateway process that GatewayHost.Shared starts. The three
 * tests cover startup calls, account flows and one logged-in session. The account test reads each
 * SMS code back from the gateway log through LastSmsCode. Every test works on the AppBaseConfig
 * that TestConfig.Services() returns, and CommonApi reads that config. The logged-in test stores
 * LoginInfo there so that later calls carry its token. Dispose clears LoginInfo and turns
 * encryption off, so the next test starts without a session or encryption.
 */
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Models.ApiModels.AppClient;
using Galvivel.Windows.Models.Broadcast;
using Galvivel.Windows.Models.CloudConsultingRoom.Organize;
using Galvivel.Windows.Models.Update;
using Galvivel.Windows.Service.Apis;
using Galvivel.Windows.Service.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Galvivel.Windows.Tests
{
    /// <summary>
    /// CommonApi 的网关调用，以网关替身为服务端
    /// </summary>
    public class CommonApiTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so these fields are read again and Dispose
        /// runs after every test.
        /// </summary>
        private readonly AppBaseConfig config = TestConfig.Services();
        /// <summary>
        /// The shared host listens on a fixed port, so CommonApi reaches it through its configured
        /// URLs without being given this host's Url.
        /// </summary>
        private readonly GatewayHost gateway = GatewayHost.Shared;

        public void Dispose()
        {
            config.CommunicationEncryption = false;
            config.LoginInfo = null;
        }

        /// <summary>
        /// "139" followed by a number in [10000000, 99999999) gives an 11-digit phone such as
        /// 13912345678. Each test uses a new phone so that accounts on the shared gateway do not
        /// clash.
        /// </summary>
        private static string NewPhone() => "139" + new Random().Next(10000000, 99999999);

        [Fact]
        public void StartUp_UpdateInfoWorkerIdKeyExchangeAndServerTime()
        {
            var update = CommonApi.GetAppClientUpdateViewModel();
            // The upgrade file URL is built from the gateway's own address, so it changes with the
            // host URL.
            Assert.Equal(gateway.Url + "/files/upgrade/", update.InnerData.app_file_url);
            var info = CommonApi.GetAppClientInfo();
            Assert.True(info.InnerData.useEncryption);

            var workerId = CommonApi.AssignWorkerId().InnerData;
            Assert.Equal(13, workerId.Length);
            // Asking twice returns the same 13-character worker id, so the id is stable for this
            // client rather than newly issued on each call.
            Assert.Equal(workerId, CommonApi.AssignWorkerId().InnerData);
            // The gateway reports the client address it sees, which is loopback for a local
            // process.
            Assert.Equal("127.0.0.1", CommonApi.GetClientIP());

            // Encryption is switched on before the key exchange, and the public key is stored
            // before the symmetric key is sent. Both the save call and the later timestamp query
            // then run with encryption on.
            config.CommunicationEncryption = true;
            var publicKey = CommonApi.GetPublicKey();
            Assert.True(publicKey.Success, publicKey.Message);
            config.PublicKey = publicKey.InnerData;
            // Guid format "n" gives 32 hex digits with no dashes.
            config.SymmetricKey = Guid.NewGuid().ToString("n");
            Assert.True(CommonApi.SaveSymmetricKey(config.SymmetricKey).Success);

            var serverTime = (long)CommonApi.QueryServerUnixTimestamp().InnerData;
            // The server time is in milliseconds and must lie within 60 seconds of the local clock
            // in either direction.
            Assert.InRange(serverTime - DateTimeOffset.Now.ToUnixTimeMilliseconds(), -60000, 60000);
        }

        [Fact]
        public void Accounts_RegisterResetPasswordLoginAndBindPhone()
        {
            var phone = NewPhone();
            Assert.True(CommonApi.GetCreateAccountValidateCode(phone).Success);
            // Each SMS code is read from the gateway log right after it is requested, so the
            // latest code for this phone is used.
            var registered = CommonApi.Registere(phone, "First@1", gateway.LastSmsCode(phone));
            Assert.False(string.IsNullOrEmpty(registered.InnerData.token));

            Assert.True(CommonApi.GetRetrievePasswordValidateCode(phone).Success);
            Assert.True(CommonApi.ResetPassword(phone, "Second@2", gateway.LastSmsCode(phone)).Success);
            // The last argument is 1 when a password is given and 2 when an SMS code is given.
            // Here the old password must fail after the reset.
            Assert.False(CommonApi.SmsDoLogin(AppClientType.CloudConsultingRoom, phone, "First@1", "", 1).Success);
            Assert.True(CommonApi.SmsDoLogin(AppClientType.CloudConsultingRoom, phone, "Second@2", "", 1).Success);

            Assert.True(CommonApi.GetLoginValidateCode(phone).Success);
            var smsLogin = CommonApi.SmsDoLogin(AppClientType.CloudConsultingRoom, phone, "", gateway.LastSmsCode(phone), 2);
            // Logging in by SMS code resolves to the same account id that registration returned.
            Assert.Equal(registered.InnerData.id, smsLogin.InnerData.id);

            Assert.True(CommonApi.GetBindPhoneValidateCode(phone).Success);
            Assert.True(CommonApi.BindPhone(phone, gateway.LastSmsCode(phone), "wx-1").Success);
            // 已绑定其他微信：先询问（code 0011），确认后改绑
            CommonApi.GetBindPhoneValidateCode(phone);
            // The code is read once and used for both the first bind attempt and the confirmation,
            // so the confirmation depends on that code still being valid.
            var code = gateway.LastSmsCode(phone);
            var asked = CommonApi.BindPhone(phone, code, "wx-2");
            Assert.False(asked.Success);
            Assert.Equal("0011", asked.InnerData.code);
            // The confirming call (last argument 1) moves the binding to the second WeChat id.
            Assert.True(CommonApi.BindPhoneConfirm(phone, code, "wx-2", 1).Success);
        }

        [Fact]
        public void LoggedIn_UserMenusOrganisationsTokensBroadcastVideosAndReports()
        {
            // This phone and password belong to an account that the gateway's data directory must
            // already contain.
            var login = CommonApi.SmsDoLogin(AppClientType.CloudConsultingRoom, "13800000001", "Galvivel@123", "", 1);
            // LoginInfo must be set before the following calls so that they are sent with this
            // token.
            config.LoginInfo = new LoginInfoModel { id = login.InnerData.id, token = login.InnerData.token };

            config.UserInfo = CommonApi.GetUserInfo(AppClientType.CloudConsultingRoom).InnerData;
            Assert.Equal("王医生", config.UserInfo.name);
            Assert.Equal(2, CommonApi.GetToolbar("CloudConsultingRoom").InnerData.forms.Count);
            Assert.NotEmpty(CommonApi.GetPortalToolbar().InnerData.forms);
            Assert.NotEmpty(CommonApi.QueryAppMessageTypeSettingAndChannel().InnerData.messageTypeSettingList);

            Assert.True(CommonApi.QueryDoctorOrganize().Success);
            // The call returns only success, and the organization list is checked through
            // config.Organizations.
            Assert.Equal(new[] { "org001", "org002" }, config.Organizations.Select(o => o.caOrganizeId).ToArray());
            // The return value is ignored; the test checks that the call fills config.DoctorInfo
            // and marks the matching organization as the current one.
            CommonApi.QueryYgjCurrentLoginHumanInfoByToken();
            Assert.Equal("org001", config.DoctorInfo.staffCaOrganizeId);
            Assert.True(config.Organizations.Single(o => o.caOrganizeId == "org001").IsCurrentLoginOrganize);
            Assert.Equal("org002", CommonApi.ChangeYgjStaffOrganize(new ChangeDoctorOrganizeInput { caOrganizeId = "org002" }).InnerData.staffCaOrganizeId);
            // Switching back to org001 leaves the shared gateway in the state the earlier
            // assertions expect for the next run.
            CommonApi.ChangeYgjStaffOrganize(new ChangeDoctorOrganizeInput { caOrganizeId = "org001" });

            Assert.NotEmpty(CommonApi.QueryThirdModulePurview().InnerData);
            Assert.Equal(login.InnerData.id, CommonApi.GetTimUserSig().InnerData.userId);
            Assert.Equal("galvivel", CommonApi.GetQrCodeLoginUrl("云诊室").Single().code);
            Assert.NotNull(CommonApi.QueryStsToken().InnerData.credentials.accessKeyId);
            Assert.False(string.IsNullOrEmpty(CommonApi.GetSpeeckToken().InnerData.token));

            Assert.False(string.IsNullOrEmpty(CommonApi.BroadcastLogin().InnerData));
            Assert.True(CommonApi.CheckUserAllowEnterBroadcastRoom("1001").AllowEnter);
            Assert.True(CommonApi.ReportUserEnterBroadcastRoom("1001", login.InnerData.id, "1", 1).Success);

            var videos = CommonApi.QueryShortVideosPlayList(new ShortVideoViewModel()).InnerData;
            Assert.True(CommonApi.SaveWatchVideoRecord(new VideosPlayRecord { videoId = videos[0].videoId }).Success);
            // The record query starts five minutes back, so the record saved just above must fall
            // inside the window.
            Assert.Contains(CommonApi.QueryShortVideosMorePlayRecord(new QueryVideoPlayRecordInput { playTime = DateTime.Now.AddMinutes(-5) }).InnerData, r => r.video_id == videos[0].videoId);

            Assert.True(CommonApi.UpdateClientInstall().Success);
            Assert.True(CommonApi.UpdateClientVersion(new List<ClientWebAppVersion> { new ClientWebAppVersion() }).Success);
            Assert.True(CommonApi.SaveOrganizationH5UpdateInfo(new ClientWebAppInfo { app_id = config.AppId }).Success);

            // 每个接口的耗时记入行为日志
            var today = int.Parse(DateTime.Now.ToString("yyyyMMdd"));
            // An entry for the user-by-token URL with result "200" shows that API timing goes into
            // the local database.
            Assert.Contains(DbService.GetInstance().QueryApiRequstBehavors(today), b => b.url == AppUrls.Login.SelectHumanByToken && b.result == "200");

            // Logging out last ends the session on the gateway after all other calls.
            Assert.True(CommonApi.LoseUserLogin().Success);
        }
    }
}
