// STAND-IN (gateway): worker ids, IM user signatures, OSS/NLS tokens and the RSA/AES key exchange
// (/lid, /im, /osssign, /secretkey).
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Galvivel.Gateway.Stub
{
    public partial class Gateway
    {
        /// <summary>IM 签名：用户id的HMAC（IM替身只核对用户id与签名对应）</summary>
        public static string UserSig(string userId)
        {
            using var hmac = new HMACSHA256(Encoding.UTF8.GetBytes("galvivel-im-stand-in"));
            return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(userId)));
        }

        private static string RandomText(int bytes) => Convert.ToHexString(RandomNumberGenerator.GetBytes(bytes)).ToLowerInvariant();

        private void RegisterServices()
        {
            // 每台设备一个13位workerId，重复申请返回同一个
            Route("/lid/workerId/assign", false, c =>
            {
                var deviceId = c.S("deviceId") ?? "";
                lock (Store.Sync)
                {
                    if (!Store.State.WorkerIds.TryGetValue(deviceId, out var workerId))
                    {
                        workerId = (1000000000000L + Store.State.WorkerIds.Count + 1).ToString();
                        Store.State.WorkerIds[deviceId] = workerId;
                    }
                    Store.Save();
                    return workerId;
                }
            });
            Route("/im/userSig/getUserSigByToken", true, c => new
            {
                id = (string)c.Account["id"],
                userId = (string)c.Account["id"],
                userSig = UserSig((string)c.Account["id"]),
                createTime = DateTime.Now,
                userSigExpire = DateTimeOffset.Now.AddDays(7).ToUnixTimeSeconds()
            });
            // 云数据库节点未登录用户也取临时凭证
            Route("/osssign/sign/getStsToken", false, c => new
            {
                credentials = new { accessKeyId = "STS." + RandomText(8), accessKeySecret = RandomText(16), securityToken = RandomText(32) }
            });
            Route("/osssign/sign/getNlsToken", true, c => new { signTime = DateTime.Now, token = RandomText(16) });

            // 密钥交换：按终端（terminalId）发放RSA公钥，接收客户端的AES对称密钥
            Route("/secretkey/security/getPublicKey", false, c => PublicKey(c.TerminalId, false));
            Route("/secretkey/security/resetPublicKey", false, c => PublicKey(c.TerminalId, true));
            Route("/secretkey/security/saveSymmetricKey", false, c =>
            {
                var symmetricKey = c.S("symmetricKey");
                if (symmetricKey == null || (symmetricKey.Length != 16 && symmetricKey.Length != 24 && symmetricKey.Length != 32)) throw new BizException("0007", "对称密钥格式错误");
                lock (Store.Sync)
                {
                    if (!Store.State.Keys.TryGetValue(c.TerminalId ?? "", out var key)) throw new GatewayException("SERGTW1301100006", "请先获取公钥");
                    key.AesKey = symmetricKey;
                }
                Store.Save();
                return "ok";
            });
        }

        private string PublicKey(string terminalId, bool reset)
        {
            if (string.IsNullOrEmpty(terminalId)) throw new BizException("0008", "缺少终端标识");
            lock (Store.Sync)
            {
                if (reset || !Store.State.Keys.TryGetValue(terminalId, out var key))
                {
                    var (publicKey, privateKey) = Crypto.NewRsaKey();
                    key = new TerminalKey { PublicKey = publicKey, PrivateKey = privateKey };
                    Store.State.Keys[terminalId] = key;
                }
                Store.Save();
                return key.PublicKey;
            }
        }
    }
}
