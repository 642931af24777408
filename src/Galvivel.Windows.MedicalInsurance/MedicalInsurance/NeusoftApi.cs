/*
 * Connects the application to a medical insurance platform over HTTP and through the NeusoftDll
 * native calls, covering token handling, business transactions, file transfer, electronic voucher
 * and prescription calls, card reading, initialization and sign-in. GetToken gets an OAuth
 * password-grant token and caches it, with an expiry, in the shared InsuranceContext settings.
 * Each HTTP handler calls GetToken first and sends the result as a Bearer header. DoBusinessHandle
 * encrypts and signs the body of transactions whose code is in a fixed set, and SignIn reuses
 * DoBusinessHandle and caches the sign-in number in the same settings. Init hands the platform's
 * IP address, port and log folder to the native HeaInit call.
 */
using Galvivel.Windows.Common;
using Galvivel.Windows.Common.Helper;
using Galvivel.Windows.Common.SmEncript;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace Galvivel.Windows.MedicalInsurance.MedicalInsurance
{
    /// <summary>
    /// Insurance API implementation that keeps no state of its own beyond the logger and the code
    /// set. Tokens and sign-in data are read from and written to
    /// InsuranceContext.Instance.InsuranceSetting, so every instance shares them.
    /// </summary>
    public class NeusoftApi : BaseInsuranceApi, IInsuranceApi
    {
        /// <summary>
        /// Logger for request and response traces. Tokens are masked in these traces, and some
        /// payloads are replaced with a placeholder.
        /// </summary>
        protected ILogger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Transaction codes (infno) whose business input is SM4-encrypted and SM2-signed in
        /// DoBusinessHandle. This only happens when the request's signtype is also "SM2"; any code
        /// not listed is posted as plain JSON.
        /// </summary>
        private readonly HashSet<string> hsEncriptCodes = new HashSet<string>
        {
            "9001",
            "9002",
            "1101",
            "1201",
            "2001",
            "2101",
            "2101A",
            "2102",
            "2102A",
            "2103",
            "2201",
            "2202",
            "2203",
            "2203A",
            "2204",
            "2205",
            "2206",
            "2207",
            "2208",
            "2301",
            "2302",
            "2303",
            "2304",
            "2305",
            "2401",
            "2402",
            "2403",
            "2404",
            "2405",
            "2501",
            "2501A",
            "2502",
            "2503",
            "2504",
            "2505",
            "2506",
            "2601",
            "3101",
            "3102",
            "5101",
            "5102",
            "5201",
            "5202",
            "5203",
            "5204",
            "5205",
            "5206",
            "5301",
            "5302",
            "5303",
            "5304",
            "5401",
            "5402",
            "1161",
            "5260",
            "5261",
            "1160",
            "3501",
            "3502",
            "3503",
            "3504",
            "3505",
            "3506",
            "3507",
            "5302A",
            "1901",
            "3301",
            "3302",
            "3201",
            "3202",
            "1301",
            "1302",
            "1303",
            "1304",
            "1305",
            "1306",
            "1307",
            "1308",
            "1309",
            "1310",
            "1311",
            "1312",
            "1313",
            "1314",
            "1315",
            "1316",
            "1317",
            "1318",
            "1319",
            "1320",
            "13203",
            "3203A",
            "3204A",
            "3205A",
            "3206A"
        };

        /// <summary>
        /// 东软接口不加载COM组件，无需释放
        /// </summary>
        public void DLLDispose()
        {
        }

        /// <summary>
        /// Returns a bearer token for the platform. It reuses the cached one while it is unexpired,
        /// and otherwise fetches a new one and caches it.
        /// </summary>
        private string GetToken()
        {
            // Stays empty when the token endpoint answers with a non-zero infcode, which callers
            // treat as a token failure.
            string result = string.Empty;
            try
            {
                // The cached token is reused only while its stored expiry lies in the future.
                // DoBusinessHandle forces a refresh after a 401 by clearing the token and moving
                // the expiry into the past.
                if (!string.IsNullOrEmpty(InsuranceContext.Instance.InsuranceSetting.AccessToken) && InsuranceContext.Instance.InsuranceSetting.AccessTokenExpiresTime > DateTime.Now)
                {
                    return InsuranceContext.Instance.InsuranceSetting.AccessToken;
                }

                // Form fields for an OAuth2 resource-owner password grant, using the configured
                // insurance user ID and password.
                var body = new Dictionary<string, string>
                {
                    { "username", InsuranceContext.Instance.InsuranceSetting.InsUserId }, //医保系统登录用户名
                    { "password", InsuranceContext.Instance.InsuranceSetting.InsPassword }, //医保系统登录密码
                    { "grant_type", "password" }, //基于用户方式授权
                    { "scope", "server" }
                };
                // HTTP Basic credentials are the Base64 of "appId:appSecret". For example, appId
                // "a" and secret "b" produce "Basic YTpi".
                var encodeAuthor = Convert.ToBase64String(Encoding.UTF8.GetBytes(InsuranceContext.Instance.InsuranceSetting.InsAppId + ":" + InsuranceContext.Instance.InsuranceSetting.InsAppSecret)); //此处换取环境与配置文件中的client_id和client_secret相一致
                var headers = new Dictionary<string, string>
                {
                    { "Authorization", "Basic " + encodeAuthor }
                };
                // The response is read dynamically, so infcode and output.access_token are
                // resolved at run time. A missing member throws and ends up in the catch below.
                var output = InsuranceHttpUtil.PostFormData<dynamic>(InsuranceContext.Instance.InsuranceSetting.InsuranceApiUrl + "/auth/oauth/token", body, headers, 60); //此处换取环境与配置文件中填写一致
                if (output.infcode == 0)
                {
                    result = output.output?.access_token?.ToString();
                    // Caching in the shared setting lets every later handler call within the
                    // validity window skip the token request.
                    InsuranceContext.Instance.InsuranceSetting.AccessToken = result;  //暂存Token值，用于业务交易
                    // The token is treated as valid for 300 seconds from now. The response's own
                    // lifetime is not read.
                    InsuranceContext.Instance.InsuranceSetting.AccessTokenExpiresTime = DateTime.Now.AddSeconds(300); //定义Token有效期，用于过期后重新获取
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                // Any failure, including network errors, is logged and rethrown as
                // NotSupportedException carrying the full exception text. Callers therefore get an
                // exception here, not an empty token.
                throw new NotSupportedException("获取Token时出错：" + ex.ToString());
            }
            return result;
        }

        #region 以JSON协议的数据传输格式，签名或加密用JSON字符串生成


        /// <summary>
        /// Runs one business transaction through the callService endpoint. It returns the platform
        /// infcode, with 0 meaning success; -902 means no token or a rejected token. It returns
        /// -900 only when output ends up null.
        /// </summary>
        public virtual int DoBusinessHandle(InsuranceApiInput input, out InsuranceApiOutput output)
        {
            // InitInputParameter from the base class builds the common envelope (infno, signtype
            // and so on) around input.input.
            InsuranceInput<dynamic> requst = InitInputParameter<dynamic>(input);
            output = new InsuranceApiOutput();
            string accessToken = GetToken();
            logger.Info("【" + requst.infno + "】获取到Token：" + (string.IsNullOrEmpty(accessToken) ? string.Empty : "******"));
            if (string.IsNullOrEmpty(accessToken))
            {
                // -902 marks token failures, both here and in the 401 branch below. That lets a
                // caller tell them apart from business errors and retry.
                output.infcode = -902;
                output.err_msg = "接口【" + requst.infno + "】获取token失败！";
            }
            else
            {
                var headers = new Dictionary<string, string>
                {
                    { "Authorization", "Bearer " + accessToken }
                };
                string httpUrl = InsuranceContext.Instance.InsuranceSetting.InsuranceApiUrl + "/mbs/fmi/fsi/api/callFsiService/callService";

                // The request is serialized before any encryption, so the opening log line always
                // shows the plaintext envelope.
                var requstSrc = ConvertUtil.SerializeObjectNullToEmpty(requst);
                // Both conditions must hold: the code is in hsEncriptCodes and the envelope's
                // signtype is "SM2". Otherwise the plain branch further down is used.
                if (hsEncriptCodes.Contains(requst.infno) && "SM2".Equals(requst.signtype))
                {
                    // With no business input, nothing is encrypted or signed. The reply is still
                    // treated as SM4 ciphertext below.
                    if (input.input != null)
                    {
                        // The same plaintext JSON is both encrypted and signed. The signature
                        // therefore covers the unencrypted input, not the ciphertext.
                        string requstPlainText = ConvertUtil.SerializeObjectNullToEmpty(requst.input);
                        // SM4 in ECB mode keyed by the configured app ID. The input field is
                        // replaced by the ciphertext string before posting.
                        requst.input = SM4Utils.EncryptECB(InsuranceContext.Instance.InsuranceSetting.InsAppId, requstPlainText);
                        requst.cainfo = SM2Util.SignSm3WithSm2(requstPlainText, InsuranceContext.Instance.InsuranceSetting.InsAppId, InsuranceContext.Instance.InsuranceSetting.InsClientPrivteKey); //签名，本例密钥来自配置文件
                    }
                    // The log shows a fixed placeholder here rather than the ciphertext.
                    var requstCipherText = "略";
                    logger.Info("【" + requst.infno + "】调用医保接口开始: 原文: " + requstSrc + "密文: " + requstCipherText);
                    // The reply's output is typed as string because in this branch it carries SM4
                    // ciphertext.
                    var rs = InsuranceHttpUtil.PostInsurenceData<string, InsuranceInput<object>>(httpUrl, requst, headers, 60);
                    if (rs.infcode != 0)
                    {
                        output.infcode = rs.infcode;
                        output.err_msg = "接口【" + requst.infno + "】调用失败！" + rs.err_msg;
                        // A 401 from the HTTP layer means the cached token was rejected. The token
                        // is cleared and its expiry set to yesterday, so the next GetToken call
                        // fetches a fresh one instead of reusing it.
                        if (rs.err_msg.Contains("401 (Unauthorized)"))
                        {
                            output.infcode = -902;
                            output.err_msg = output.err_msg + "Token 已失效，请重试！";
                            InsuranceContext.Instance.InsuranceSetting.AccessToken = string.Empty;
                            InsuranceContext.Instance.InsuranceSetting.AccessTokenExpiresTime = DateTime.Now.AddDays(-1);
                        }
                    }
                    else
                    {
                        // The reply is decrypted with the same app-ID key that encrypted the
                        // request and then parsed as generic JSON. A decryption or parse error is
                        // not caught here and propagates to the caller.
                        var rsDecrypted = SM4Utils.DecryptECB(InsuranceContext.Instance.InsuranceSetting.InsAppId, rs.output); //解密
                        var respond = JsonConvert.DeserializeObject<object>(rsDecrypted);

                        // The envelope fields are copied from the raw reply, and only output is
                        // replaced with the decrypted object.
                        output = new InsuranceApiOutput()
                        {
                            cainfo = rs.cainfo,
                            err_msg = rs.err_msg,
                            infcode = rs.infcode,
                            inf_refmsgid = rs.inf_refmsgid,
                            refmsg_time = rs.refmsg_time,
                            respond_time = rs.respond_time,
                            signtype = rs.signtype,
                            output = respond
                        };
                    }

                    var outputSrc = ConvertUtil.SerializeObjectNullToEmpty(output);
                    var outputCipherText = "略";
                    // Replies to transaction 1901 are not written to the log, only a placeholder.
                    // All other encrypted transactions log the full decrypted output.
                    if (requst.infno != "1901")
                    {
                        logger.Info("【" + requst.infno + "】调用医保接口结束: 原文: " + outputSrc + "密文: " + outputCipherText);
                    }
                    else
                    {
                        logger.Info("【" + requst.infno + "】调用医保接口结束: 输出: 略");
                    }
                }
                else
                {
                    logger.Info("【" + requst.infno + "】调用医保接口开始: " + requstSrc);
                    // Unencrypted path: the request goes out as-is and the reply is mapped field
                    // by field onto InsuranceApiOutput.
                    var rs = InsuranceHttpUtil.PostInsurenceData<dynamic, InsuranceInput<dynamic>>(httpUrl, requst, headers, 60);
                    output = rs.MapTo<InsuranceOutput<dynamic>, InsuranceApiOutput>();
                    var outputSrc = ConvertUtil.SerializeObjectNullToEmpty(output);
                    logger.Info("【" + requst.infno + "】调用医保接口结束: " + outputSrc);
                }
            }
            return output?.infcode ?? -900;
        }

        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="input"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public virtual InsuranceOutput<string> DownloadBusinessHandle(InsuranceApiInput input, string fileName)
        {
            InsuranceInput<dynamic> requst = InitInputParameter<dynamic>(input);
            var output = new InsuranceOutput<string>();
            string accessToken = GetToken();
            logger.Info("【" + requst.infno + "】获取到Token：" + (string.IsNullOrEmpty(accessToken) ? string.Empty : "******"));
            if (string.IsNullOrEmpty(accessToken))
            {
                output.infcode = -1;
                output.err_msg = "接口【" + requst.infno + "】获取token失败！";
            }
            else
            {
                var headers = new Dictionary<string, string>
                {
                    { "Authorization", "Bearer " + accessToken }
                };
                string httpUrl = InsuranceContext.Instance.InsuranceSetting.InsuranceApiUrl + "/mbs/fsi/api/filedownload";

                // The log shows the caller's input object, not the wrapped envelope that is
                // actually posted.
                var requstSrc = ConvertUtil.SerializeObjectNullToEmpty(input);
                logger.Info("【" + requst.infno + "】调用医保接口" + httpUrl + "开始: " + requstSrc);
                output = InsuranceHttpUtil.DownloadInsuranceFile<InsuranceInput<dynamic>>(httpUrl, fileName, requst, headers, 60);
                var outputSrc = ConvertUtil.SerializeObjectNullToEmpty(output);
                logger.Info("【" + requst.infno + "】调用医保接口结束: " + outputSrc);
            }
            return output;
        }

        /// <summary>
        /// 上传文件
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public virtual InsuranceOutput<dynamic> UploadBusinessHandle(InsuranceApiInput input)
        {
            InsuranceInput<dynamic> requst = InitInputParameter<dynamic>(input);
            var output = new InsuranceOutput<dynamic>();
            string accessToken = GetToken();
            logger.Info("【" + requst.infno + "】获取到Token：" + (string.IsNullOrEmpty(accessToken) ? string.Empty : "******"));
            if (string.IsNullOrEmpty(accessToken))
            {
                output.infcode = -1;
                output.err_msg = "接口【" + requst.infno + "】获取token失败！";
            }
            else
            {
                var headers = new Dictionary<string, string>
                {
                    { "Authorization", "Bearer " + accessToken }
                };
                string httpUrl = InsuranceContext.Instance.InsuranceSetting.InsuranceApiUrl + "/mbs/fsi/api/fileupload";

                var requstSrc = ConvertUtil.SerializeObjectNullToEmpty(input);

                logger.Info("【" + requst.infno + "】调用医保接口开始: " + requstSrc);
                output = InsuranceHttpUtil.PostInsurenceData<dynamic, InsuranceInput<dynamic>>(httpUrl, requst, headers, 60);
                var outputSrc = ConvertUtil.SerializeObjectNullToEmpty(output);

                logger.Info("【" + requst.infno + "】调用医保接口结束: " + outputSrc);
            }

            if (output.infcode == 0)
            {
                return output;
            }
            else
            {
                // Every non-zero infcode, including the -1 from a token failure, becomes a
                // NotSupportedException carrying err_msg.
                throw new NotSupportedException(output?.err_msg);
            }
        }

        #endregion 以JSON协议的数据传输格式，签名或加密用JSON字符串生成

        #region 以电子凭证定义的报文格式组装与解析，外部依赖：NationEcTrans

        /// <summary>
        /// 电子凭证定义规范
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public virtual ElectronicVoucherOutput<dynamic> EVBusinessHandle(InsuranceApiInput input)
        {
            var requst = JsonConvert.SerializeObject(new ElectronicVoucherInput<dynamic>
            {
                transType = input.common.infno,
                data = input.input,
                orgId = string.IsNullOrEmpty(input.common.fixmedins_code) ? (InsuranceContext.Instance.InsuranceSetting.InsureCode) : input.common.fixmedins_code
            });

            logger.Info("电子凭证业务开始，输入:" + requst);

            // The StringBuilder is the native call's output buffer, with an initial capacity of
            // 2048 characters.
            StringBuilder response = new StringBuilder(2048);
            NeusoftDll.NationEcTrans(InsuranceContext.Instance.InsuranceSetting.ElectronicVoucherUrl, requst, response);

            var rs = response.ToString();
            var output = JsonConvert.DeserializeObject<ElectronicVoucherOutput<dynamic>>(rs);
            logger.Info("电子凭证业务结束，输出:" + rs);
            return output;
        }

        #endregion 以电子凭证定义的报文格式组装与解析，外部依赖：NationEcTrans

        #region 以电子处方定义的报文格式组装与解析

        /// <summary>
        /// 电子处方定义规范
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public virtual ElectronicPrescriptionOutput<dynamic> EPBusinessHandle(InsuranceApiInput input)
        {
            // The transaction type is the last segment of the full URL. For example, a sub_path
            // ending in "/rxInfoVerify" gives transType "rxInfoVerify".
            var httpUrl = InsuranceContext.Instance.InsuranceSetting.ElectronicPrescriptionUrl + input.config.sub_path;
            var transType = httpUrl.Split('/').Last();
            var output = new ElectronicPrescriptionOutput<dynamic>();

            // This object is the input to signing and to the plaintext log. It is never posted
            // itself.
            var requst = new ElectronicPrescriptionInput<dynamic>(input.input)
            {
                appId = InsuranceContext.Instance.InsuranceSetting.EpAppId,
                encType = "SM4",
                signType = "SM2",
                timestamp = (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds.ToString(),
                version = "1.0.0",
            };

            // The request is round-tripped through JSON into a JObject so that SMUtil.sign works
            // on its JSON fields, signing with the app secret and the client private key.
            var signData = SMUtil.sign(ConvertUtil.DeserializeJsonToObject<JObject>(ConvertUtil.SerializeObject(requst)), InsuranceContext.Instance.InsuranceSetting.EpAppSecret, InsuranceContext.Instance.InsuranceSetting.EpClientPrivteKey);
            var searlizeBizData = ConvertUtil.SerializeObject(input.input);
            // The business input is encrypted on its own, with the app ID and app secret. It
            // travels only as encData.
            var encData = SMUtil.encrypt(searlizeBizData, InsuranceContext.Instance.InsuranceSetting.EpAppId, InsuranceContext.Instance.InsuranceSetting.EpAppSecret);

            // The posted body holds the signed header fields plus signData and encData. The
            // plaintext business data is left out.
            var encryptedRequst = new
            {
                requst.appId,
                requst.encType,
                requst.signType,
                requst.timestamp,
                requst.version,
                signData,
                encData
            };

            // Requests of type rxInfoVerify are not logged; every other type logs both plaintext
            // and encrypted form.
            if (transType != "rxInfoVerify")
            {
                logger.Info("【" + transType + "】调用电子处方接口开始: " + "原文: " + ConvertUtil.SerializeObject(requst) + "密文: " + ConvertUtil.SerializeObject(encryptedRequst));
            }
            else
            {
                logger.Info("【" + transType + "】调用电子处方接口开始: " + "原文: 略，密文: 略");
            }

            var rs = InsuranceHttpUtil.PostElectronicPrescriptionData<string, object>(httpUrl, encryptedRequst, null, 60);
            // Success needs code 0 and a non-empty encData. A code-0 reply without encData takes
            // the failure branch, keeps code 0 and is returned below with a failure message.
            if (rs.code == 0 && !string.IsNullOrEmpty(rs.encData))
            {
                // Decrypted with the same app ID and secret used for encData, then parsed as
                // dynamic JSON into data.
                var deccryptedString = SMUtil.decrypt(rs.encData, InsuranceContext.Instance.InsuranceSetting.EpAppId, InsuranceContext.Instance.InsuranceSetting.EpAppSecret);
                output.data = JsonConvert.DeserializeObject<dynamic>(deccryptedString);

                output.code = rs.code;
                output.appId = rs.appId;
                output.message = rs.message;
                output.type = rs.type;
                output.timestamp = rs.timestamp;
                output.success = rs.success;
                output.signType = rs.signType;
                output.signData = rs.signData;
                output.encType = rs.encType;
                output.encData = rs.encData;
            }
            else
            {
                output.code = rs.code;
                output.message = "接口【" + transType + "】调用失败！" + rs?.message;
            }

            // Responses of type rxInfoDld are not logged in full.
            if (transType != "rxInfoDld")
            {
                logger.Info("【" + transType + "】调用电子处方接口结束: " + "原文: " + ConvertUtil.SerializeObject(output) + "密文: " + ConvertUtil.SerializeObject(rs));
            }
            else
            {
                logger.Info("【" + transType + "】调用电子处方接口结束: " + "原文: 略，密文: 略");
            }

            if (output.code == 0)
            {
                return output;
            }
            else
            {
                var message = string.Empty;
                // Code 500067 gets an extra hint telling the user to re-read the person's
                // information and query again.
                if (output.code == 500067)
                {
                    message = "，请重新读取人员信息后再查！";
                }

                // Formats the final message as "error code: X, error message: Y" plus any hint.
                // For example, code 500067 with message "m" produces the code, then "m", then the
                // re-read hint.
                output.message = string.Format("错误代码：{0}，错误信息：{1}{2}", output.code, output?.message, message);
                return output;
            }
        }

        #endregion 以电子处方定义的报文格式组装与解析

        /// <summary>
        /// Reads the social security card through the native ReadCardBas call. It maps the
        /// pipe-separated card fields into an anonymous object; any failure returns infcode -1 with
        /// a message instead of throwing.
        /// </summary>
        public virtual InsuranceOutput<dynamic> ReadCard(dynamic input)
        {
            InsuranceOutput<dynamic> output = new InsuranceOutput<dynamic>();
            try
            {
                StringBuilder response = new StringBuilder(2048);
                StringBuilder userInfo = new StringBuilder(8192);
                // The two buffers receive the pipe-separated card string and the basic personal
                // info; their initial capacities are 2048 and 8192.
                var readCardResult = NeusoftDll.ReadCardBas(response, userInfo);
                if (readCardResult != 0)
                {
                    // On a non-zero result the response buffer holds the error text. It is thrown
                    // only so the catch below can turn it into err_msg.
                    throw new NotSupportedException(response.ToString());
                }

                // Fields 1, 3 and 4 are used, so the card string needs at least five fields. With
                // fewer, the index error is caught and reported as a read failure.
                var crdInfo = response.ToString().Split('|');
                var basInfo = userInfo.ToString();

                // card_sn is always "01" and rdtpin always empty; bassinfo passes the native
                // personal-info text through unchanged.
                dynamic readCardOutput = new
                {
                    rdtpin = "",
                    bassinfo = basInfo,
                    mdtrt_cert_type = crdInfo[3],
                    mdtrt_cert_no = crdInfo[1],
                    card_sn = "01",
                    psn_cert_type= crdInfo[4]
                };

                output.output = readCardOutput;
            }
            catch (Exception ex)
            {
                output.infcode = -1;
                output.err_msg = "读取社保卡出错：" + ex.Message;
            }

            return output;
        }

        /// <summary>
        /// Initializes the native component with the platform's host, port, timeout and a log
        /// folder. It returns infcode -1 with a message on any failure.
        /// </summary>
        public virtual InsuranceOutput<dynamic> Init()
        {
            var output = new InsuranceOutput<dynamic>();

            try
            {
                //域名换为IP地址
                var insuranceBaseUri = new Uri(InsuranceContext.Instance.InsuranceSetting.InsuranceApiUrl);
                string insuranceBaseIP = insuranceBaseUri.Host;
                // Only a dotted IPv4 address counts as an IP here. Any other host, including a
                // name, is resolved through DNS.
                var hostNO = Regex.IsMatch(insuranceBaseUri.Host, @"^((2[0-4]\d|25[0-5]|[01]?\d\d?)\.){3}(2[0-4]\d|25[0-5]|[01]?\d\d?)$");
                if (!hostNO)
                {
                    try
                    {
                        // Takes the first address DNS returns for the host name. A resolution
                        // error returns at once with a configuration error message.
                        insuranceBaseIP = Dns.GetHostEntry(insuranceBaseIP).AddressList[0]?.ToString();
                    }
                    catch (Exception ex)
                    {
                        output.infcode = -1;
                        output.err_msg = "医保系统网址配置错误：" + ex.Message;
                        return output;
                    }
                }

                //组织文件日志保存路径
                string dllLoggerPath = Path.Combine(Environment.CurrentDirectory, @"dlllog\");
                // Creates the dlllog folder under the current working directory, because its path
                // is handed to the native component.
                if (!Directory.Exists(dllLoggerPath))
                {
                    Directory.CreateDirectory(dllLoggerPath);
                }

                // Serialized to JSON as HeaInit's input: timeout 120 seconds and env 0, plus the
                // resolved IP and port.
                var card_param = new
                {
                    yb_url = insuranceBaseIP, //医保系统IP
                    port = insuranceBaseUri.Port, //医保系统端口
                    timeout = 120, //超时时间 秒
                    dllLoggerPath = dllLoggerPath, //文件日志保存路径
                    env = 0
                };

                StringBuilder input = new StringBuilder(ConvertUtil.SerializeObject(card_param)); //入参
                StringBuilder response = new StringBuilder(4096); //出参 
                var iResult = NeusoftDll.HeaInit(input, response);

                if (iResult != 0)
                {
                    output.infcode = -1;
                    // The response buffer holds the native error text, which is formatted into
                    // err_msg.
                    output.err_msg = string.Format("取网卡MAC地址组件初始化出错：{0}", response);
                }
            }
            catch (Exception ex)
            {
                output.infcode = -1;
                output.err_msg = "接口初始化出错：" + ex.Message;
            }

            return output;
        }

        /// <summary>
        /// Returns the sign-in number and its expiry. A cached, unexpired value is reused;
        /// otherwise the platform is signed in with transaction 9001, except in LocalDevelopment,
        /// where a fixed number is used.
        /// </summary>
        public virtual InsuranceApiOutput SignIn(InsuranceApiInput input)
        {
            InsuranceApiOutput output = new InsuranceApiOutput();
            try
            {
                if (!string.IsNullOrEmpty(InsuranceContext.Instance.InsuranceSetting.SignNo))
                {
                    // DateTime.Today is midnight, so the cache is used only while the stored
                    // expiry is later than the start of today.
                    if (DateTime.Today.CompareTo(InsuranceContext.Instance.InsuranceSetting.SignExpiresTime) < 0)
                    {
                        output.infcode = 0;
                        output.output = new
                        {
                            signinoutb = new
                            {
                                SignNo = InsuranceContext.Instance.InsuranceSetting.SignNo,
                                SignExpiresTime = InsuranceContext.Instance.InsuranceSetting.SignExpiresTime
                            }
                        };

                        return output;
                    }
                }

                if (InsuranceContext.Instance.InsuranceSetting.Environment == InsuranceEnvironmentName.LocalDevelopment)
                {
                    // Local development skips the platform and stores a fixed sign-in number valid
                    // for 12 hours.
                    InsuranceContext.Instance.InsuranceSetting.SignNo = "9001000001";
                    InsuranceContext.Instance.InsuranceSetting.SignExpiresTime = DateTime.Now.AddHours(12);
                }
                else
                {
                    // The caller's input object is mutated: its infno is set to 9001 and its input
                    // is replaced below.
                    input.common.infno = "9001";
                    StringBuilder response = new StringBuilder(4096); //出参 
                    // The native component supplies the client MAC address sent in the sign-in
                    // request. A non-zero result stops sign-in with infcode -1.
                    var iResult = NeusoftDll.HeaGetClientID(response);
                    if (iResult != 0)
                    {
                        output.infcode = -1;
                        output.err_msg = string.Format("获取Mac地址出错：{0}", response);
                    }
                    else
                    {
                        input.input = new
                        {
                            signIn = new
                            {
                                ip = InsuranceContext.Instance.InsuranceSetting.Ip,
                                userId = InsuranceContext.Instance.InsuranceSetting.PracPsnCode,
                                mac = response.ToString()
                            }
                        };

                        // Both the returned code and output.infcode must be 0 before the sign-in
                        // number and its time are copied into the shared settings for reuse.
                        if (DoBusinessHandle(input, out output) == 0 && output.infcode == 0)
                        {
                            InsuranceContext.Instance.InsuranceSetting.SignNo = output?.output?.signinoutb?.sign_no;
                            InsuranceContext.Instance.InsuranceSetting.SignExpiresTime = output?.output?.signinoutb?.sign_time;
                        }
                    }
                }

                // Failures return the platform's or the MAC lookup's output unchanged. On success
                // output is rebuilt from the cached settings in the same shape as the cache-hit
                // path above.
                if (output.infcode != 0) return output;
                output.output = new
                {
                    signinoutb = new
                    {
                        SignNo = InsuranceContext.Instance.InsuranceSetting.SignNo,
                        SignExpiresTime = InsuranceContext.Instance.InsuranceSetting.SignExpiresTime
                    }
                };
            }
            catch (Exception ex)
            {
                output.infcode = -1;
                // Exceptions from the sign-in path, including GetToken's NotSupportedException
                // raised through DoBusinessHandle, are logged and returned as infcode -1.
                output.err_msg = "签到出错：" + ex.Message;
                logger.Error(ex);
            }

            return output;
        }
    }
}
