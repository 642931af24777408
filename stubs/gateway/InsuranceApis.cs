// STAND-IN (gateway): the medical-insurance centre, which can't be had here: the national unified-platform
// transactions (POST {InsuranceApiUrl}, and the Neusoft-style OAuth token plus /mbs/... paths with SM4-encrypted,
// SM2-signed input), the electronic-voucher query, the electronic-prescription service (SM2 signature, SM4 data),
// and the clinic/pharmacy sync relay. It does the work for the transaction codes the client sends: sign-in/out,
// person info, pre-settlement, settlement and its cancellation, file upload and download. Data: data/insurance.
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Org.BouncyCastle.Asn1.GM;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Signers;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Utilities.Encoders;

namespace Galvivel.Gateway.Stub
{
    public partial class Gateway
    {
        private readonly Dictionary<string, string> insuranceTokens = new Dictionary<string, string>();
        private readonly Dictionary<string, JObject> settlements = new Dictionary<string, JObject>();
        private readonly Dictionary<string, (string name, byte[] data)> insuranceFiles = new Dictionary<string, (string, byte[])>();
        private readonly Dictionary<string, decimal> balances = new Dictionary<string, decimal>();

        private JObject Centre => Store.Data<JObject>(Path.Combine("insurance", "centre.json"));

        private void HandleInsurance(HttpListenerContext ctx, string path, string body)
        {
            Store.Log($"INSURANCE {path} {body}");
            if (path.EndsWith("/auth/oauth/token")) { Write(ctx, 200, Token(ctx, body)); return; }
            if (path.Contains("/ev/")) { Write(ctx, 200, Voucher(JObject.Parse(body)).ToString(Formatting.None)); return; }
            if (path.Contains("/epc/")) { Write(ctx, 200, Prescription(path.Substring(path.LastIndexOf('/') + 1), JObject.Parse(body)).ToString(Formatting.None)); return; }
            if (path.Contains("/pharmacy/")) { Write(ctx, 200, new JObject { ["code"] = 200, ["msg"] = "success", ["data"] = Relay(path, JToken.Parse(body)) }.ToString(Formatting.None)); return; }
            if (path.Contains("/clinic/")) { Write(ctx, 200, new JObject { ["success"] = true, ["message"] = "", ["innerData"] = Relay(path, JObject.Parse(body)["demand"]) }.ToString(Formatting.None)); return; }

            // 统一接口：东软方式需 Bearer token，input 为SM4密文
            var request = JObject.Parse(body);
            string appId = null;
            var bearer = ctx.Request.Headers["Authorization"];
            if (path.StartsWith("/insurance/mbs"))
            {
                lock (insuranceTokens)
                {
                    if (bearer == null || !insuranceTokens.TryGetValue(bearer.Replace("Bearer ", ""), out appId))
                    {
                        Write(ctx, 401, "Unauthorized");
                        return;
                    }
                }
            }
            var institution = Centre["institutions"].FirstOrDefault(i => (string)i["ins_app_id"] == appId) as JObject;
            bool encrypted = request["input"]?.Type == JTokenType.String && appId != null;
            JToken input = request["input"];
            if (encrypted)
            {
                var plain = Sm.Sm4Decrypt(appId, (string)input);
                if (!Sm.Verify(plain, appId, (string)institution["ins_client_public_key"], (string)request["cainfo"]))
                {
                    Write(ctx, 200, Reply(request, -1, "签名验证失败", null).ToString(Formatting.None));
                    return;
                }
                input = JToken.Parse(plain);
            }
            var infno = (string)request["infno"];
            if (infno == "9102" && Download(input) is var file && file.data != null)
            {
                ctx.Response.ContentType = "application/octet-stream";
                ctx.Response.OutputStream.Write(file.data, 0, file.data.Length);
                ctx.Response.Close();
                return;
            }
            JObject reply;
            try
            {
                reply = Reply(request, 0, "", Transaction(infno, input as JObject ?? new JObject(), request));
            }
            catch (BizException ex)
            {
                reply = Reply(request, -1, ex.Message, null);
            }
            if (encrypted && reply["output"]?.Type == JTokenType.Object)
            {
                reply["output"] = Sm.Sm4Encrypt(appId, reply["output"].ToString(Formatting.None));
            }
            Write(ctx, 200, reply.ToString(Formatting.None));
        }

        private static JObject Reply(JObject request, int infcode, string message, JToken output)
        {
            var now = DateTime.Now.ToString("yyyyMMddHHmmssfff");
            return new JObject
            {
                ["infcode"] = infcode, ["err_msg"] = message, ["inf_refmsgid"] = "YBXT" + now, ["refmsg_time"] = now,
                ["respond_time"] = now, ["signtype"] = request["signtype"], ["cainfo"] = "", ["output"] = output
            };
        }

        /// <summary>按交易编号办理</summary>
        private JToken Transaction(string infno, JObject input, JObject request)
        {
            switch (infno)
            {
                case "9001":
                    return new JObject { ["signinoutb"] = new JObject { ["sign_no"] = "9001" + DateTime.Now.ToString("yyyyMMddHHmmss"), ["sign_time"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") } };
                case "9002":
                    return new JObject { ["signoutoutb"] = new JObject { ["sign_time"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") } };
                case "1101":
                    var person = Person(input["data"] as JObject ?? input);
                    return new JObject
                    {
                        ["baseinfo"] = new JObject { ["psn_no"] = person["psn_no"], ["psn_cert_type"] = person["psn_cert_type"], ["certno"] = person["certno"], ["psn_name"] = person["psn_name"], ["gend"] = person["gend"], ["brdy"] = person["brdy"] },
                        ["insuinfo"] = new JArray(new JObject { ["balc"] = Balance(person), ["insutype"] = person["insutype"], ["psn_type"] = person["psn_type"], ["psn_insu_stas"] = "1", ["cvlserv_flag"] = "0", ["insuplc_admdvs"] = person["insuplc_admdvs"], ["emp_name"] = person["emp_name"] }),
                        ["idetinfo"] = new JArray()
                    };
                case "2101":
                case "2102":
                    return Settle(infno == "2102", input["data"] as JObject ?? input, request);
                case "2103":
                    var data = input["data"] as JObject ?? input;
                    lock (settlements)
                    {
                        if (!settlements.TryGetValue((string)data["setl_id"] ?? "", out var setl) || (bool?)setl["cancelled"] == true) throw new BizException("-1", "结算信息不存在或已撤销");
                        setl["cancelled"] = true;
                        lock (balances) balances[(string)setl["psn_no"]] += (decimal)setl["acct_pay"];
                        return new JObject { ["setlinfo"] = new JObject { ["setl_id"] = setl["setl_id"], ["psn_no"] = setl["psn_no"], ["medfee_sumamt"] = -(decimal)setl["medfee_sumamt"] } };
                    }
                case "9101":
                    var upload = input["fsUploadIn"] as JObject ?? throw new BizException("-1", "缺少fsUploadIn");
                    var queryNo = "FS" + Guid.NewGuid().ToString("n").Substring(0, 16).ToUpper();
                    lock (insuranceFiles) insuranceFiles[queryNo] = ((string)upload["filename"], Convert.FromBase64String((string)upload["in"] ?? ""));
                    return new JObject { ["file_qury_no"] = queryNo, ["filename"] = upload["filename"], ["dld_endtime"] = DateTime.Now.AddDays(7).ToString("yyyy-MM-dd HH:mm:ss") };
                case "9102":
                    throw new BizException("-1", "文件不存在");
                default:
                    throw new BizException("-1", $"交易{infno}暂未开放");
            }
        }

        private JObject Person(JObject data)
        {
            var key = (string)data["certno"] ?? (string)data["mdtrt_cert_no"] ?? (string)data["psn_no"];
            return Centre["persons"].Cast<JObject>().FirstOrDefault(p => key != null && ((string)p["certno"] == key || (string)p["card_no"] == key || (string)p["psn_no"] == key || (string)p["ecQrCode"] == key))
                ?? throw new BizException("-1", "未查询到人员信息");
        }

        private decimal Balance(JObject person)
        {
            lock (balances)
            {
                var psnNo = (string)person["psn_no"];
                if (!balances.ContainsKey(psnNo)) balances[psnNo] = (decimal)person["balc"];
                return balances[psnNo];
            }
        }

        /// <summary>预结算/结算：统筹支付70%，其余先由个人账户支付，不足部分现金支付</summary>
        private JToken Settle(bool commit, JObject data, JObject request)
        {
            var person = Person(data);
            var total = (decimal?)data["medfee_sumamt"] ?? throw new BizException("-1", "缺少医疗费总额medfee_sumamt");
            var fund = Math.Round(total * 0.7m, 2);
            decimal acct;
            lock (balances)
            {
                var balance = Balance(person);
                acct = Math.Min(balance, total - fund);
                if (commit) balances[(string)person["psn_no"]] = balance - acct;
            }
            var setl = new JObject
            {
                ["setl_id"] = commit ? "S" + DateTime.Now.ToString("yyyyMMddHHmmssfff") : null, ["psn_no"] = person["psn_no"], ["psn_name"] = person["psn_name"],
                ["medfee_sumamt"] = total, ["fund_pay_sumamt"] = fund, ["psn_part_amt"] = total - fund, ["acct_pay"] = acct, ["psn_cash_pay"] = total - fund - acct,
                ["balc"] = Balance(person), ["setl_time"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), ["fixmedins_code"] = request["fixmedins_code"]
            };
            if (commit) lock (settlements) settlements[(string)setl["setl_id"]] = setl;
            return new JObject { ["setlinfo"] = setl };
        }

        private (string name, byte[] data) Download(JToken input)
        {
            var queryNo = (string)input?["fsDownloadIn"]?["file_qury_no"] ?? "";
            lock (insuranceFiles) return insuranceFiles.TryGetValue(queryNo, out var file) ? file : (null, null);
        }

        private string Token(HttpListenerContext ctx, string body)
        {
            var form = body.Split('&').Select(p => p.Split('=')).ToDictionary(p => WebUtility.UrlDecode(p[0]), p => WebUtility.UrlDecode(p.Length > 1 ? p[1] : ""));
            var basic = Encoding.UTF8.GetString(Convert.FromBase64String((ctx.Request.Headers["Authorization"] ?? "Basic ").Substring(6))).Split(':');
            var institution = Centre["institutions"].FirstOrDefault(i => (string)i["ins_app_id"] == basic[0] && (string)i["ins_app_secret"] == basic.ElementAtOrDefault(1)
                && (string)i["ins_user_id"] == form.GetValueOrDefault("username") && (string)i["ins_password"] == form.GetValueOrDefault("password"));
            if (institution == null) return new JObject { ["error"] = "invalid_client", ["error_description"] = "用户名或密码错误" }.ToString(Formatting.None);
            var token = Guid.NewGuid().ToString("n");
            // Tokens are kept for as long as the process runs, although the reply sets expires_in
            // to 300. A server that keeps to that OAuth lifetime would refuse the token after 300
            // seconds.
            lock (insuranceTokens) insuranceTokens[token] = basic[0];
            return new JObject { ["access_token"] = token, ["token_type"] = "bearer", ["expires_in"] = 300, ["scope"] = "server" }.ToString(Formatting.None);
        }

        /// <summary>电子凭证：ec.query 按二维码查询参保人</summary>
        private JObject Voucher(JObject request)
        {
            try
            {
                if ((string)request["transType"] != "ec.query") throw new BizException("-1", "不支持的交易类型：" + request["transType"]);
                var person = Person(new JObject { ["certno"] = request["data"]?["ecQrCode"] });
                return new JObject
                {
                    ["code"] = 0, ["message"] = "成功",
                    ["data"] = new JObject { ["idNo"] = person["certno"], ["userName"] = person["psn_name"], ["idType"] = person["psn_cert_type"], ["ecToken"] = Guid.NewGuid().ToString("n"), ["insuOrg"] = person["insuplc_admdvs"], ["ecIndexNo"] = person["psn_no"] }
                };
            }
            catch (BizException ex)
            {
                return new JObject { ["code"] = -1, ["message"] = ex.Message };
            }
        }

        /// <summary>电子处方：验签、解密，按接口处理后加密返回</summary>
        private JObject Prescription(string op, JObject request)
        {
            var institution = Centre["institutions"].FirstOrDefault(i => (string)i["ep_app_id"] == (string)request["appId"]) as JObject;
            if (institution == null) return new JObject { ["code"] = 500001, ["message"] = "appId无效" };
            var appSecret = (string)institution["ep_app_secret"];
            var data = JToken.Parse(Sm.EpDecrypt((string)request["encData"], (string)request["appId"], appSecret));
            var signed = (JObject)request.DeepClone();
            signed["data"] = data;
            if (!Sm.Verify(Sm.EpSignText(signed, appSecret), "1234567812345678", (string)institution["ep_public_key"], (string)request["signData"]))
                return new JObject { ["code"] = 500002, ["message"] = "验签失败" };
            JObject result = op switch
            {
                "rxInfoVerify" => new JObject { ["rxTraceCode"] = "RT" + DateTime.Now.ToString("yyyyMMddHHmmss"), ["hiRxno"] = "RX" + Guid.NewGuid().ToString("n").Substring(0, 12).ToUpper() },
                "rxFixmedinsSign" => new JObject { ["rxFile"] = data["originalRxFile"], ["signDigest"] = Convert.ToBase64String(Encoding.UTF8.GetBytes((string)data["originalValue"] ?? "")) },
                "rxInfoUpld" or "rxUpld" => new JObject { ["hiRxno"] = data["hiRxno"], ["rxStasCodg"] = "1", ["rxStasName"] = "有效" },
                "rxChkInfoQuery" or "rxInfoQuery" => new JObject { ["hiRxno"] = data["hiRxno"], ["rxStasCodg"] = "1", ["rxStasName"] = "有效" },
                _ => null
            };
            if (result == null) return new JObject { ["code"] = 500404, ["message"] = "接口不存在：" + op };
            return new JObject
            {
                ["code"] = 0, ["message"] = "成功", ["success"] = true, ["appId"] = request["appId"], ["timestamp"] = DateTimeOffset.Now.ToUnixTimeMilliseconds().ToString(),
                ["encType"] = "SM4", ["signType"] = "SM2", ["encData"] = Sm.EpEncrypt(result.ToString(Formatting.None), (string)request["appId"], appSecret)
            };
        }

        /// <summary>门诊/药房系统的数据同步：按子路径保存收到的数据</summary>
        private JObject Relay(string path, JToken data)
        {
            lock (Store.Sync)
            {
                Store.State.Reports.Add(new JObject { ["path"] = path, ["time"] = DateTime.Now, ["demand"] = data });
                Store.Save();
                return new JObject { ["path"] = path, ["received"] = Store.State.Reports.Count(r => (string)r["path"] == path) };
            }
        }

        /// <summary>与客户端 SmCrypto 相同的国密算法</summary>
        private static class Sm
        {
            public static string Sm4Encrypt(string key, string plain) => Hex.ToHexString(Sm4(key, Encoding.UTF8.GetBytes(plain), true)).ToUpper();

            public static string Sm4Decrypt(string key, string cipher) => Encoding.UTF8.GetString(Sm4(key, Hex.Decode(cipher), false));

            private static byte[] Sm4(string key, byte[] data, bool encrypt)
            {
                var cipher = CipherUtilities.GetCipher("SM4/ECB/PKCS7Padding");
                cipher.Init(encrypt, new KeyParameter(Encoding.UTF8.GetBytes(key.PadRight(16, '0')).Take(16).ToArray()));
                return cipher.DoFinal(data);
            }

            public static bool Verify(string message, string userId, string publicKeyHex, string signature)
            {
                try
                {
                    var curve = GMNamedCurves.GetByName("sm2p256v1");
                    var domain = new ECDomainParameters(curve.Curve, curve.G, curve.N, curve.H);
                    var signer = new SM2Signer();
                    signer.Init(false, new ParametersWithID(new ECPublicKeyParameters(curve.Curve.DecodePoint(Hex.Decode(publicKeyHex)), domain), Encoding.UTF8.GetBytes(userId)));
                    var data = Encoding.UTF8.GetBytes(message);
                    signer.BlockUpdate(data, 0, data.Length);
                    return signer.VerifySignature(Convert.FromBase64String(signature ?? ""));
                }
                catch (Exception)
                {
                    return false;
                }
            }

            public static string EpSignText(JObject body, string appSecret) => string.Concat(body.Properties()
                .Where(p => p.Name != "signData" && p.Name != "encData" && p.Value.Type != JTokenType.Null && p.Value.ToString() != "")
                .OrderBy(p => p.Name, StringComparer.Ordinal)
                .Select(p => $"{p.Name}={(p.Value.Type == JTokenType.String ? (string)p.Value : p.Value.ToString(Formatting.None))}&")) + "key=" + appSecret;

            private static string EpKey(string appId, string appSecret) => Sm4Encrypt(appSecret, appId).Substring(0, 16);

            public static string EpEncrypt(string json, string appId, string appSecret) => Sm4Encrypt(EpKey(appId, appSecret), json);

            public static string EpDecrypt(string enc, string appId, string appSecret) => Sm4Decrypt(EpKey(appId, appSecret), enc);
        }
    }
}
