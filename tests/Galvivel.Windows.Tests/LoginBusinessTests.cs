/*
 * Exercises LoginBusiness and TimHandler against the shared gateway host, the IM SDK and the
 * gateway file service. Covered are key exchange, post-login configuration, IM login and relogin,
 * post-login reports, and the dispatch of platform IM messages. Every test works on the one
 * AppBaseConfig from TestConfig.Services(), usually logging in first through Login and then
 * starting the SDK through StartIm. Dispose switches encryption off, drops the login and
 * uninitializes the SDK so that no test leaves its session to the next.
 */
using Galvivel.Windows.AppBusiness.General;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.BaseModel.GalvivelWindows;
using Galvivel.Windows.Common;
using Galvivel.Windows.DataAccess.Entities;
using Galvivel.Windows.Models;
using Galvivel.Windows.Models.AdvancedMessage;
using Galvivel.Windows.Models.ApiModels.AppClient;
using Galvivel.Windows.Models.Event;
using Galvivel.Windows.Models.HttpInput.ResourcePackage;
using Galvivel.Windows.Service.Apis;
using Galvivel.Windows.Service.Database;
using Galvivel.Windows.TIMSdk;
using Galvivel.Windows.TIMSdk.EventHelper;
using Galvivel.Windows.TIMSdk.GalvivelModels;
using Galvivel.Windows.TIMSdk.TIMEnum;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Xunit;

namespace Galvivel.Windows.Tests
{
    /// <summary>
    /// LoginBusiness（密钥、登录后配置、IM登录、登录后上报）与 TimHandler，以网关、IM、OSS 替身为服务端
    /// </summary>
    public class LoginBusinessTests : IDisposable
    {
        private readonly AppBaseConfig config = TestConfig.Services();
        private readonly GatewayHost gateway = GatewayHost.Shared;

        public LoginBusinessTests()
        {
            // Each test starts with an empty noTokenClient list on the shared config.
            config.noTokenClient = new List<string>();
        }

        public void Dispose()
        {
            config.CommunicationEncryption = false;
            config.LoginInfo = null;
            // 不把本测试的IM登录留给其它测试
            TImSdkService.GetInstance.UnInitTImSdk();
        }

        /// <summary>
        /// Logs in by phone and password, and stores the returned id and token as the current
        /// login. The IM signature is cleared so that a signature seen later can only have come
        /// from the code under test.
        /// </summary>
        private string Login(string phone = "13800000001", string password = "Galvivel@123")
        {
            var login = CommonApi.SmsDoLogin(AppClientType.CloudConsultingRoom, phone, password, "", 1);
            config.LoginInfo = new LoginInfoModel { id = login.InnerData.id, token = login.InnerData.token };
            config.SystemConfigs.TimUserSig = null;
            return login.InnerData.id;
        }

        private static void StartIm()
        {
            // Initializes the SDK only when the login status is not 1, so a test does not
            // reinitialize an SDK that is already logged in.
            if (NativeTIm.TIMGetLoginStatus() != 1) Assert.Equal(0, TImSdkService.GetInstance.InitTImSdk(1400000001).Code);
        }

        [Fact]
        public void EncriptKeyGen_ExchangesKeysWithGateway_StoresThemAndReusesThemFromDb()
        {
            config.CommunicationEncryption = false;
            config.SymmetricKey = null;
            // With encryption off, the call succeeds without creating a symmetric key.
            Assert.True(LoginBusiness.EncriptKeyGen(false).success);
            Assert.Null(config.SymmetricKey);

            // 网关的客户端配置决定是否加密通讯；库里没有密钥时向网关取公钥并上报对称密钥
            config.CommunicationEncryption = CommonApi.GetAppClientInfo().InnerData.useEncryption;
            Assert.True(config.CommunicationEncryption);
            var generated = LoginBusiness.EncriptKeyGen();
            Assert.True(generated.success, generated.errorMsg);
            var (publicKey, key) = (config.PublicKey, config.SymmetricKey);
            Assert.Equal(CommonApi.GetPublicKey().InnerData, publicKey);
            // The new symmetric key is 32 lowercase hex characters, and it is stored in the local
            // database under the AppId as aes_key.
            Assert.Matches("^[0-9a-f]{32}$", key);
            Assert.Equal(key, (string)DbService.GetInstance().QuerySecretKey(config.AppId)["aes_key"]);
            Assert.True(CommonApi.QueryServerUnixTimestamp().Success);
            // The gateway's own log line for the next timestamp request must show the asserted
            // secretType with success, which confirms the gateway accepted the request sent with
            // the stored keys.
            Assert.Contains("secretType=2 success=True", File.ReadLines(Path.Combine(gateway.StateDir, "gateway.log")).Last(l => l.Contains("QueryServerUnixTimestamp")));

            // 再次启动：从库中取回同一对密钥
            config.PublicKey = config.SymmetricKey = null;
            Assert.True(LoginBusiness.EncriptKeyGen().success);
            Assert.Equal((publicKey, key), (config.PublicKey, config.SymmetricKey));
            Assert.True(CommonApi.QueryServerUnixTimestamp().Success);

            // 重置：网关换一对RSA密钥，客户端换对称密钥
            Assert.True(LoginBusiness.EncriptKeyGen(false, true).success);
            Assert.NotEqual(publicKey, config.PublicKey);
            Assert.NotEqual(key, config.SymmetricKey);
            Assert.True(CommonApi.QueryServerUnixTimestamp().Success);

            // 网关拒绝发公钥时带回网关的错误信息
            var appId = config.AppId;
            // An empty AppId makes the gateway refuse to send a public key. Its error text comes
            // back as the second item of the tuple, and the finally block restores the id.
            config.AppId = "";
            try
            {
                Assert.Equal((false, "缺少终端标识"), LoginBusiness.EncriptKeyGen());
            }
            finally
            {
                config.AppId = appId;
            }
        }

        [Fact]
        public void DoConfigAfterLogin_LoadsResourcesUserToolbarLogsIntoImAndChecksDoctorOrganisation()
        {
            var userId = Login();
            StartIm();
            config.ClientType = AppClientType.DoctorV2;

            // Under DoctorV2 the V2 configuration loads resources carrying the login token,
            // downloads every web app, and loads user info, the sidebar and the doctor's
            // organisation. It also signs into IM with the gateway's signature, so the status
            // reaching 1 within five seconds is the proof.
            var result = LoginBusiness.DoConfigAfterLoginV2();
            Assert.True(result.Item1, result.Item2);
            var resources = (UserWebAppUpdateSettingModel)config.AppResourceInfo;
            Assert.Equal(config.LoginInfo.token, resources.clientInfo.token);
            Assert.All(resources.webApps, w => Assert.True(w.is_downloaded));
            Assert.Equal("王医生", config.UserInfo.name);
            Assert.Equal(new[] { "工作台", "消息" }, ((AppDomainToolbarModel)config.SiderBarForms).forms.Select(f => f.title));
            // 第三方模块未关闭 TIM：按网关的签名登录IM
            Assert.Equal(userId, config.SystemConfigs.TimUserSig.userId);
            Assert.True(SpinWait.SpinUntil(() => NativeTIm.TIMGetLoginStatus() == 1, 5000));
            Assert.Equal("org001", config.DoctorInfo.staffCaOrganizeId);

            // 云诊室的主窗体显示当前机构：登录后的配置同样取机构；本机已安装的产品（上次会话 installProduct 存入本地库）读回
            config.ClientType = AppClientType.CloudConsultingRoom;
            // Nulling Organizations and installing a product in the local database shows that
            // DoConfigAfterLogin refills both. The product is deleted afterwards so other tests do
            // not see it.
            config.Organizations = null;
            DbService.GetInstance().AddProduct(new ProtalProductViewModel { id = "login-p1", appClientCode = "mall", productName = "商城" });
            config.ProductList = new List<ProtalProductViewModel>();
            Assert.True(LoginBusiness.DoConfigAfterLogin().Item1);
            Assert.Contains(config.Organizations, o => o.caOrganizeId == config.DoctorInfo.doctorCaOrganizeId);
            Assert.Contains(config.ProductList, p => p.id == "login-p1");
            DbService.GetInstance().DeleteProduct("login-p1");
            config.ClientType = AppClientType.DoctorV2;

            // 没有机构的医生登录：机构校验不通过
            var phone = "139" + new Random().Next(10000000, 99999999);
            CommonApi.GetCreateAccountValidateCode(phone);
            Assert.True(CommonApi.Registere(phone, "Nurse@1", gateway.LastSmsCode(phone)).Success);
            Login(phone, "Nurse@1");
            Assert.Equal((false, "当前登录人机构信息获取失败"), LoginBusiness.DoConfigAfterLogin());
        }

        [Fact]
        public void DoConfig_WorkbenchThenPortalProductTab_LoadsResourcesToolbarUserAndIm()
        {
            var userId = Login();
            StartIm();
            var result = LoginBusiness.DoConfig();
            Assert.True(result.Item1, result.Item2);
            // The workbench product is kept in ProductManager under the client type name, and it
            // shares the same resource object as config.AppResourceInfo.
            var workbench = (PortalProduct)config.ProductManager[config.ClientType.ToString()];
            var workbenchResources = workbench.AppResourceInfo;
            Assert.Same(config.AppResourceInfo, workbenchResources);
            Assert.Equal(config.LoginInfo.token, workbenchResources.clientInfo.token);
            Assert.Equal(new[] { "工作台", "消息" }, workbench.SiderBarForms.forms.Select(f => f.title));
            // The plain DoConfig call does not log into IM, so no signature is set yet.
            Assert.Null(config.SystemConfigs.TimUserSig);

            // 门户产品页签（productType 1）：重载该产品的资源与工具栏，取用户信息并登录IM
            config.UserInfo = null;
            // A productType "1" tab reloads that product's resources as a new object. Because
            // UserInfo was nulled first, the user name assertion proves it was fetched again, and
            // the signature plus status 1 show the IM login.
            result = LoginBusiness.DoConfig(new ProtalProductViewModel { id = "p-workbench", appClientCode = config.ClientType.ToString(), productType = "1" });
            Assert.True(result.Item1, result.Item2);
            Assert.NotSame(workbenchResources, workbench.AppResourceInfo);
            Assert.All(workbench.AppResourceInfo.webApps, w => Assert.True(w.is_downloaded));
            Assert.Equal("王医生", config.UserInfo.name);
            Assert.Equal(userId, config.SystemConfigs.TimUserSig.userId);
            Assert.True(SpinWait.SpinUntil(() => NativeTIm.TIMGetLoginStatus() == 1, 5000));
        }

        [Fact]
        public void TimLoginAndRelogin_LogInWithGatewaySig_PortalSendsOwnKickoff_ReconnectsAfterLogout()
        {
            var userId = Login();
            StartIm();
            config.ClientType = (AppClientType)1000002;
            // Messages from the SDK receive event are queued, so TryTake can wait up to five
            // seconds for each expected message.
            var received = new BlockingCollection<LCTXIMMessageModel>();
            Action<int, List<LCTXIMMessageModel>> recorder = (id, list) => list.ForEach(received.Add);
            TimEventHelper.TimRecvNewMsg += recorder;
            try
            {
                Assert.True(LoginBusiness.TimLogin());
                Assert.Equal(userId, config.SystemConfigs.TimUserSig.userId);
                // 门户客户端登录后给自己发顶号消息，带本机 appId
                Assert.True(received.TryTake(out var kickoff, 5000));
                Assert.Equal(userId, kickoff.sender);
                Assert.Equal("YUNWENZHEN.IM_KICKOFF_SELF", kickoff.customElem.desc);
                Assert.Equal(config.AppId, (string)JObject.Parse(kickoff.customElem.data)["appId"]);

                // 仍在线：只记下登录成功
                config.TimLoginSuccess = false;
                // While still online, TimRelogin only sets TimLoginSuccess again.
                Assert.True(LoginBusiness.TimRelogin());
                Assert.True(config.TimLoginSuccess);

                // 已掉线：重新登录
                TImSdkService.GetInstance.TIMLogout();
                // After an explicit logout the status goes to 3. TimRelogin must then bring it
                // back to 1, and another message must arrive.
                Assert.True(SpinWait.SpinUntil(() => NativeTIm.TIMGetLoginStatus() == 3, 5000));
                config.TimLoginSuccess = false;
                Assert.True(LoginBusiness.TimRelogin());
                Assert.True(SpinWait.SpinUntil(() => NativeTIm.TIMGetLoginStatus() == 1, 5000));
                Assert.True(received.TryTake(out _, 5000));
            }
            finally
            {
                // Removing the handler keeps this queue from collecting messages during later
                // tests.
                TimEventHelper.TimRecvNewMsg -= recorder;
            }

            // SDK 未初始化：登录失败
            TImSdkService.GetInstance.UnInitTImSdk();
            // Once the SDK is uninitialized, TimLogin reports failure.
            Assert.False(LoginBusiness.TimLogin());
        }

        [Fact]
        public void DoAfterLoginSettings_ReportsInstallAndVersions_UploadsYesterdaysBehavioursEncryptedToOss()
        {
            var userId = Login();
            config.UserInfo = CommonApi.GetUserInfo(config.ClientType).InnerData;
            config.AppResourceInfo = new UserWebAppUpdateSettingModel { webApps = new List<UserH5UpdateSettingModel> { new UserH5UpdateSettingModel { software_id = "wa-workbench", version_id = "wa-workbench-100" } } };
            // Yesterday is written as a yyyyMMdd integer, the same form the behaviour table's
            // report_date column is set to below.
            var yesterday = int.Parse(DateTime.Now.AddDays(-1).ToString("yyyyMMdd"));
            DbService.GetInstance().SaveAppBehaviors(new List<AppBehaviorInput> { new AppBehaviorInput { operation = "login-business-click", fromType = "2" } });
            // The saved behaviour is dated today, so this update moves it to yesterday, which
            // makes DoAfterLoginSettings upload it.
            Assert.True(DbService.GetInstance().H5ExceuteSqlModel(new List<ExecuteCommonModel>
            {
                new ExecuteCommonModel { id = "age", type = "execute", sql = "update behaviorreport set report_date = " + yesterday + " where behavior like '%login-business-click%'" }
            }).Success);
            // Reads the report list the gateway keeps in state.json and keeps the entries whose
            // path ends with the given name. Counting before and after the call shows exactly one
            // new install report.
            JArray Reports(string name) => new JArray(((JArray)JObject.Parse(File.ReadAllText(Path.Combine(gateway.StateDir, "state.json")))["Reports"]).Where(r => ((string)r["path"]).EndsWith(name)));
            var installs = Reports("SaveClientInstallInfo").Count;

            LoginBusiness.DoAfterLoginSettings();

            Assert.Equal(installs + 1, Reports("SaveClientInstallInfo").Count);
            Assert.Equal(config.AppId, (string)Reports("SaveClientInstallInfo").Last()["demand"]["appId"]);
            var versions = (JArray)Reports("SaveUserUpdateInfo").Last()["demand"];
            // The single web app's version_id is reported as its current_version_id.
            Assert.Equal("wa-workbench-100", (string)versions.Single()["current_version_id"]);

            // 昨天的行为：txt → zip → RSA → AES 后放到 OSS（网关文件服务），本地记录删除
            var env = config.Environment == SystemEnvironmentName.Production ? "product" : "test";
            // The upload path is built from the environment folder, behavior_v6, the client type,
            // PC and today's date. The file name joins yesterday's date, the user id and the
            // device id.
            var uploaded = Path.Combine(gateway.StateDir, "files", "oss", "behavior-report", env, "behavior_v6", config.ClientType.ToString(), "PC",
                DateTime.Now.ToString("yyyyMMdd"), $"{yesterday}_{userId}_{config.DeviceId}.zip");
            Assert.True(File.Exists(uploaded), uploaded);
            // After AES decryption, the content must be a whole number of 128-byte blocks, as RSA
            // block encryption produces. Yesterday's rows must also be gone from the local
            // database.
            var rsa = GatewayAes.Decrypt(File.ReadAllBytes(uploaded), "AES_KEY_16_CHARS");
            Assert.Equal(0, rsa.Length % 128);
            Assert.Empty(DbService.GetInstance().QueryUserBehavior(yesterday));

            Assert.Equal(userId, CommonUtils.ReadCurrentLoginUser());
            Assert.Contains("websocket", ((AdvancedMessageSettingsResultModel)config.AdvancedMessageSettings).channelList);
        }

        /// <summary>
        /// 记录打开的子窗口（主窗体 FrmMain 尚未进入构建）
        /// </summary>
        private class WindowRecorder : IWindowApi
        {
            /// <summary>
            /// Collects the arguments of each sub-window request instead of opening a window, so
            /// tests can check the kind and url of each one.
            /// </summary>
            public readonly List<OpenWindowArgs> Opened = new List<OpenWindowArgs>();
            public void OpenSubWindow(OpenWindowArgs args) => Opened.Add(args);
        }

        /// <summary>
        /// 平台账号发来的、带给定服务器时间（早到的、迟到的）的自定义消息，经 SDK 的收消息回调送达（IM 替身的收件箱按送达时刻计时）
        /// </summary>
        internal static void ReceiveFromPlatform(string desc, string data, long serverTime)
        {
            // Builds one custom message in the SDK's JSON shape, sent from platform-im and not
            // from self.
            var message = new JArray(new JObject
            {
                ["message_elem_array"] = new JArray(new JObject { ["elem_type"] = (int)TIMElemType.kTIMElem_Custom, ["custom_elem_data"] = data, ["custom_elem_desc"] = desc, ["custom_elem_ext"] = "" }),
                ["message_conv_id"] = "platform-im",
                ["message_conv_type"] = 1,
                ["message_sender"] = "platform-im",
                ["message_server_time"] = serverTime,
                ["message_is_from_self"] = false
            });
            // A trailing NUL is added because the callback reads the JSON from unmanaged memory.
            // The buffer is freed after the callback returns.
            var bytes = Encoding.UTF8.GetBytes(message.ToString() + "\0");
            var json = Marshal.AllocHGlobal(bytes.Length);
            Marshal.Copy(bytes, 0, json, bytes.Length);
            NativeTIm.tIMRecvNewMsgCallbackDelegate(json, IntPtr.Zero);
            Marshal.FreeHGlobal(json);
        }

        [Fact]
        public void TimHandler_OpensCallingAndInquiryWindowsForPlatformMessages_RaisesInquiryEvents()
        {
            StartIm();
            TImSdkService.GetInstance.Login("pharmacist-im", "sig");
            Assert.True(SpinWait.SpinUntil(() => NativeTIm.TIMGetLoginStatus() == 1, 5000));
            var windows = new WindowRecorder();
            config.MainForm = windows;
            config.CallingH5Url = gateway.Url + "/files/h5/calling/index.html";
            var now = DateTimeOffset.Now.ToUnixTimeSeconds();
            // Login time is ten seconds ago. That is what filters out the earlier calls below.
            config.AppLoginTime = now - 10;
            var events = new List<string>();
            EventHelper.ReceiveImAssociateDoctorMessage = (desc, data) => events.Add("associate " + desc);
            EventHelper.ReceiveImInquiryMessage = (desc, data) => events.Add("inquiry " + desc);
            TimHandler.Instance.Init();
            const string call = "{\"call_type\":1,\"actionType\":1,\"type\":\"videoCall\",\"roomId\":\"r1\"}";

            // 自己发给自己的来电经IM替身送回：自己发的消息不弹窗
            var echoed = new BlockingCollection<LCTXIMMessageModel>();
            Action<int, List<LCTXIMMessageModel>> echo = (id, list) => list.ForEach(echoed.Add);
            TimEventHelper.TimRecvNewMsg += echo;
            // A call sent to the test's own account comes back marked isSelf, and TimHandler must
            // not open a window for it.
            TImSdkService.GetInstance.TIMMsgSendCustomMsg("pharmacist-im", TIMConvType.kTIMConv_C2C, call, "", new TimAsyncCommand(1) { Id = 901 });
            Assert.True(echoed.TryTake(out var own, 5000));
            TimEventHelper.TimRecvNewMsg -= echo;
            Assert.True(own.isSelf);
            Assert.Empty(windows.Opened);

            // 平台发来的来电：30秒内且在本次登录之后才打开来电窗口；其它动作（挂断等）不打开
            ReceiveFromPlatform("", call, now - 60);
            ReceiveFromPlatform("", call, now - 20);
            ReceiveFromPlatform("", call.Replace("\"actionType\":1", "\"actionType\":2"), now);
            Assert.Empty(windows.Opened);
            ReceiveFromPlatform("", call, now);
            var calling = Assert.Single(windows.Opened);
            Assert.Equal("calling", calling.windowKind);
            Assert.Equal(config.CallingH5Url, calling.url);

            // 药店发起问诊：打开云问诊窗口；其它问诊消息交给各自的事件
            ReceiveFromPlatform("YUNWENZHEN.IM_PHARMACY_ASK_DOCTOR", "{\"data\":{\"senderImUserId\":\"pharmacy-im\",\"senderHumanId\":\"h2\",\"senderHumanName\":\"李药师\",\"roomId\":\"room-1\",\"roomName\":\"问诊室\",\"senderCompanyName\":\"城西大药房\"}}", now);
            var inquiry = windows.Opened.Last();
            Assert.Equal("cloudConsultInquiry", inquiry.windowKind);
            Assert.Equal(("pharmacy-im", "李药师", "room-1"), (inquiry.inquiryConfig.senderImUserId, inquiry.inquiryConfig.senderHumanName, inquiry.inquiryConfig.roomId));
            // The associate and inquiry-end messages only raise their own events, so the window
            // count stays at 2.
            ReceiveFromPlatform("YUNWENZHEN.IM_PHARMACY_ASSOCIATE_DOCTOR", "{}", now);
            ReceiveFromPlatform("YUNWENZHEN.IM_INQUIRY_END", "{}", now);
            Assert.Equal(new[] { "associate YUNWENZHEN.IM_PHARMACY_ASSOCIATE_DOCTOR", "inquiry YUNWENZHEN.IM_INQUIRY_END" }, events);
            Assert.Equal(2, windows.Opened.Count);
        }
    }
}
