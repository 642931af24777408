/*
 * Calls ApiRequester directly against a gateway process of its own, covering key exchange,
 * encrypted SMS login, a query that needs the login token, and a failed login with a bad code.
 * Dispose turns encryption off, clears both keys in the shared AppBaseConfig and kills this
 * gateway, so later tests do not inherit them.
 */
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.NetRequest;
using Newtonsoft.Json.Linq;
using System;
using Xunit;

namespace Galvivel.Windows.Tests
{
    /// <summary>
    /// 客户端的网关调用以网关替身为服务端
    /// </summary>
    public class GatewayTests : IDisposable
    {
        /// <summary>
        /// Each test gets its own host on a free port, and every request passes that host's URL
        /// explicitly.
        /// </summary>
        private readonly GatewayHost gateway = new GatewayHost();

        public void Dispose()
        {
            var config = AppBaseConfig.Instance;
            config.CommunicationEncryption = false;
            config.PublicKey = config.SymmetricKey = null;
            gateway.Dispose();
        }

        [Fact]
        public void KeyExchange_ThenEncryptedSmsLoginAndUserQuery()
        {
            // The test changes the same AppBaseConfig.Instance that Dispose resets.
            var config = TestConfig.Apply();
            // A new AppId gives this run its own identity on the gateway.
            config.AppId = LidGenerator.UUID();
            config.LoginInfo = null;
            config.LogUrl = gateway.Url;
            // Encryption is on before the key exchange; the public-key request uses secretType 0
            // and saving the symmetric key uses 1.
            config.CommunicationEncryption = true;

            var publicKey = ApiRequester.ApiRequest<string, object>(gateway.Url + "/secretkey/security/getPublicKey", new { terminalType = 0 }, secretType: 0);
            Assert.True(publicKey.Success);
            // The symmetric key is saved only after PublicKey is set, because that request is sent
            // with secretType 1 while encryption is on.
            config.PublicKey = publicKey.InnerData;
            config.SymmetricKey = Guid.NewGuid().ToString("n");
            var saved = ApiRequester.ApiRequest<string, object>(gateway.Url + "/secretkey/security/saveSymmetricKey", new { symmetricKey = config.SymmetricKey }, secretType: 1);
            Assert.True(saved.Success, saved.Message);

            Assert.True(ApiRequester.ApiRequest<object, object>(gateway.Url + "/uaapi/user/sendloginSms", new { phone = "13800000001" }).Success);
            // The code just sent is read from this gateway's log; the calls without secretType use
            // the default path with the exchanged keys.
            var login = ApiRequester.ApiRequest<JObject, object>(gateway.Url + "/uaapi/user/smsdologinUnPassword", new { userName = "13800000001", loginCode = gateway.LastSmsCode("13800000001") });
            Assert.True(login.Success, login.Message);

            // The token and id come from the login JSON; the user query after this is sent with
            // them.
            config.LoginInfo = new LoginInfoModel { token = (string)login.InnerData["token"], id = (string)login.InnerData["id"] };
            var user = ApiRequester.ApiRequest<UserInfoModel, object>(gateway.Url + "/mserver/human/selectHumanByToken", new { });
            Assert.Equal("王医生", user.InnerData.name);

            // 错误的验证码：业务失败
            var wrong = ApiRequester.ApiRequest<JObject, object>(gateway.Url + "/uaapi/user/smsdologinUnPassword", new { userName = "13800000001", loginCode = "000000x" });
            // A malformed code is rejected as a business failure, not as a thrown exception.
            Assert.False(wrong.Success);
        }
    }
}
