/*
 * Sends medical-insurance requests to several back ends. Ordinary, upload and download
 * transactions are posted as JSON to the configured insurance URL. Electronic prescriptions go out
 * as SM2-signed, SM4-encrypted posts. Electronic vouchers go through the native NationEcTrans
 * call, and card reading goes through a COM component invoked by reflection. Every URL, key and
 * sign-in value is read from the shared InsuranceContext.Instance.InsuranceSetting, and SignIn
 * also writes the sign number and expiry back to it. SignIn depends on DoBusinessHandle for the
 * 9001 transaction, and ReadCard depends on OnCallDllMethod through a delegate.
 */
using interop.yh_sxyb_20231008;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.Common.Helper;
using Galvivel.Windows.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Forms;


namespace Galvivel.Windows.MedicalInsurance.MedicalInsurance.InsuranceApi.YinHaiInsurance
{
    /// <summary>
    /// 银海直接加载dll实现方式
    /// </summary>
    public class YinhaiApi : BaseInsuranceApi, IInsuranceApi
    {
        /// <summary>
        /// Class-scoped NLog logger used for all request, response and failure logging in this
        /// type.
        /// </summary>
        protected NLog.ILogger cl = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 业务处理
        /// </summary>
        /// <param name="input"></param>
        /// <param name="output"></param>
        /// <returns></returns>
        public virtual int DoBusinessHandle(InsuranceApiInput input, out InsuranceApiOutput output)
        {
            // The inherited InitInputParameter wraps the caller's input into the InsuranceInput
            // envelope; its infno is reused in both log lines to pair start and end entries.
            var jsonInput = InitInputParameter<object>(input);
            output = new InsuranceApiOutput();
            var url = InsuranceContext.Instance.InsuranceSetting.InsuranceApiUrl;
            string jsonStr = ConvertUtil.SerializeObjectNullToEmpty(jsonInput);
            cl.Info($"【{jsonInput.infno}】调用医保接口开始 url：{url}，明文入参: {jsonStr}");
            var result = InsuranceHttpUtil.PostInsurenceData<object, InsuranceInput<object>>(url, jsonInput, null, 60);
            // The typed transport result is mapped onto the flatter InsuranceApiOutput so callers
            // see the same shape as other insurance implementations.
            output = result.MapTo<InsuranceOutput<object>, InsuranceApiOutput>();

            string resultStr = ConvertUtil.SerializeObjectNullToEmpty(output);
            cl.Info($"【{jsonInput.infno}】调用医保接口结束: {resultStr}");
            // The returned code mirrors output.infcode, so callers can test either; -1 is used
            // only when mapping produced no object.
            if (output != null)
                return output.infcode;
            return -1;
        }

        /// <summary>
        /// 上传文件（统一接口：文件内容随入参提交）
        /// </summary>
        public virtual InsuranceOutput<object> UploadBusinessHandle(InsuranceApiInput input)
        {
            // Same envelope and endpoint as DoBusinessHandle, but the raw transport result is
            // returned without mapping or logging.
            var jsonInput = InitInputParameter<object>(input);
            return InsuranceHttpUtil.PostInsurenceData<object, InsuranceInput<object>>(InsuranceContext.Instance.InsuranceSetting.InsuranceApiUrl, jsonInput, null, 60);
        }

        /// <summary>
        /// 下载文件（统一接口：应答为文件流）
        /// </summary>
        public virtual InsuranceOutput<string> DownloadBusinessHandle(InsuranceApiInput input, string fileName)
        {
            var jsonInput = InitInputParameter<object>(input);
            // fileName is passed through to the download helper, which receives the file-stream
            // response rather than JSON.
            return InsuranceHttpUtil.DownloadInsuranceFile<InsuranceInput<object>>(InsuranceContext.Instance.InsuranceSetting.InsuranceApiUrl, fileName, jsonInput, null, 60);
        }

        /// <summary>
        /// Calls the electronic-prescription service. It builds a signed envelope, encrypts the
        /// business input, posts both, and decrypts encData on success. Any non-zero code is turned
        /// into a readable message that callers can show directly.
        /// </summary>
        public virtual ElectronicPrescriptionOutput<object> EPBusinessHandle(InsuranceApiInput input)
        {
            string url = InsuranceContext.Instance.InsuranceSetting.ElectronicPrescriptionUrl + input.config.sub_path;
            // The last path segment of the full URL serves as the transaction name for logging and
            // for the log-suppression checks below; e.g. a sub_path ending in "/rxInfoVerify"
            // gives "rxInfoVerify".
            string infno = url.Split(new[] { '/' }).Last();
            var output = new ElectronicPrescriptionOutput<object>();
            // This object is only the source for the signature. The plain input goes into the
            // signed JSON, while the wire payload below carries just the header fields plus
            // signData and encData.
            var json = new ElectronicPrescriptionInput<object>(input.input)
            {
                appId = InsuranceContext.Instance.InsuranceSetting.EpAppId,
                encType = "SM4",
                signType = "SM2",
                timestamp = (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds.ToString(),
                version = "1.0.0"
            };

            // The signature covers the header fields and the plain input, after a serialize/parse
            // round trip to JObject; it uses the app secret and the client private key.
            string signData = SMUtil.sign(json.SerializeObject().DeserializeJsonToObject<JObject>(), InsuranceContext.Instance.InsuranceSetting.EpAppSecret, InsuranceContext.Instance.InsuranceSetting.EpClientPrivteKey
    );
            // Only the business input is encrypted, keyed by appId and app secret; the server must
            // decrypt it with the same pair.
            string encData = SMUtil.encrypt(ConvertUtil.SerializeObject(input.input), InsuranceContext.Instance.InsuranceSetting.EpAppId, InsuranceContext.Instance.InsuranceSetting.EpAppSecret);
            var param = new
            {
                appId = json.appId,
                encType = json.encType,
                signType = json.signType,
                timestamp = json.timestamp,
                version = json.version,
                signData,
                encData
            };
            // Request content is not logged for rxInfoVerify.
            if (infno != "rxInfoVerify")
            {
                cl.Info($"【{infno}】调用电子处方接口开始: 原文: {json.SerializeObject()}" + $"密文: {param.SerializeObject()}");
            }
            else
            {
                cl.Info($"【{infno}】调用电子处方接口开始: 原文: 略，密文: 略");
            }
            var response = InsuranceHttpUtil.PostElectronicPrescriptionData<string, object>(url, param, null, 60);
            // Decryption is attempted only when the call reports code 0 and actually returned
            // encData. A code-0 reply with empty encData therefore falls into the failure branch
            // but keeps code 0.
            if (response.code == 0 && !string.IsNullOrEmpty(response.encData))
            {
                string data = SMUtil.decrypt(response.encData, InsuranceContext.Instance.InsuranceSetting.EpAppId, InsuranceContext.Instance.InsuranceSetting.EpAppSecret);
                // The decrypted text is parsed into a dynamic JSON object, so callers navigate
                // data without a typed model.
                output.data = JsonConvert.DeserializeObject<object>(data);
                output.code = response.code;
                output.appId = response.appId;
                output.message = response.message;
                output.type = response.type;
                output.timestamp = response.timestamp;
                output.success = response.success;
                output.signType = response.signType;
                output.signData = response.signData;
                output.encType = response.encType;
                output.encData = response.encData;
            }
            else
            {
                output.code = response.code;
                // The transaction name is prefixed so the message identifies which prescription
                // call failed.
                output.message = $"接口【{infno}】调用失败！" + response?.message;
            }

            // Response content is not logged for rxInfoDld.
            if (infno != "rxInfoDld")
            {
                cl.Info($"【{infno}】调用电子处方接口结束: 原文: {output.SerializeObject()}" + $"密文: {response.SerializeObject()}");
            }
            else
            {
                cl.Info($"【{infno}】调用电子处方接口结束: 原文: 略，密文: 略");
            }
            if (output.code == 0)
                return output;
            else
            {
                string addMessage = string.Empty;
                // Code 500067 gets an extra hint telling the user to re-read the person's
                // information; all other codes get only the code and message.
                if (output.code == 500067)
                {
                    addMessage = "，请重新读取人员信息后再查！";
                }
                output.message = $"错误代码：{output.code}，错误信息：{output?.message}" + addMessage;
                return output;
            }
        }

        /// <summary>
        /// Sends an electronic-voucher transaction through the native NationEcTrans function, using
        /// infno as transType and the caller's input as data.
        /// </summary>
        public virtual ElectronicVoucherOutput<object> EVBusinessHandle(InsuranceApiInput input)
        {
            var jsonInput = new ElectronicVoucherInput<object>()
            {
                transType = input.common.infno,
                data = input.input,
                orgId = string.IsNullOrEmpty(input.common.fixmedins_code) ? InsuranceContext.Instance.InsuranceSetting.InsureCode : input.common.fixmedins_code
            };

            string jsonInputStr = Newtonsoft.Json.JsonConvert.SerializeObject(jsonInput);

            cl.Info("电子凭证业务开始，输入:" + jsonInputStr);

            // Pre-sized buffer that the native call writes its JSON reply into; the reply is read
            // back with ToString after the call returns.
            StringBuilder sb_OutputValue = new StringBuilder(2048);
            NeusoftDll.NationEcTrans(InsuranceContext.Instance.InsuranceSetting.ElectronicVoucherUrl, jsonInputStr, sb_OutputValue);

            string jsonResult = sb_OutputValue.ToString();

            var jsonOutput = Newtonsoft.Json.JsonConvert.DeserializeObject<ElectronicVoucherOutput<object>>(jsonResult);

            cl.Info("电子凭证业务结束，输出:" + jsonResult);

            return jsonOutput;
        }

        /// <summary>
        /// Opens no connection or component. It logs twice and reports infcode 0, or -1 with the
        /// message if logging throws.
        /// </summary>
        public virtual InsuranceOutput<object> Init()
        {
            InsuranceOutput<object> output = new InsuranceOutput<object>();
            try
            {
                cl.Warn($"YinhaiApi Init start");

                var callRet = -1;
                var outputResult = (object)null;
                cl.Warn($"YinhaiApi Init success {outputResult}{callRet}");

                output.infcode = 0;
            }
            catch (Exception ex)
            {
                cl.Error(ex, "YinhaiApi Init failed");
                output.infcode = -1;
                output.err_msg = ex.Message;
            }
            return output;
        }

        /// <summary>
        /// Releases the COM interface by creating a new component instance and calling
        /// yh_interface_destroy on it. Failures are logged and not rethrown, so disposal never
        /// interrupts the caller.
        /// </summary>
        public void DLLDispose()
        {
            try
            {//关闭COM组件
                new interop.yh_gxyb_20250804.COClass_n_yh_interface_newClass().yh_interface_destroy();
            }
            catch (Exception ex)
            {
                cl.Error(ex, "YinhaiApi Dispose failed");
            }
        }

        /// <summary>
        /// Reads a card by serializing input and passing it to OnCallDllMethod. The JSON string
        /// that method returns is then unpacked into an InsuranceOutput.
        /// </summary>
        public virtual InsuranceOutput<object> ReadCard(object input)
        {
            var result = new InsuranceOutput<object>();
            try
            {
                YhInterfaceCallDelegate invokeMethod = new YhInterfaceCallDelegate(OnCallDllMethod);


                int resultCode = 0;
                string errMsg = string.Empty;
                string jsonInput = input.SerializeObject();
                string respond_time = null;

                // When forms are open and the caller is not on the thread that owns the first
                // form, the call is marshalled to that thread with Invoke. Otherwise it runs
                // directly on the current thread.
                if (Application.OpenForms.Count > 0)
                {
                    var mainForm = Application.OpenForms[0];

                    if (mainForm.InvokeRequired)
                    {
                        // Invoke cannot pass ref variables, so they travel in this array and are
                        // read back from its slots afterward; the slot order matches the
                        // delegate's parameters.
                        object[] curResult = { jsonInput, errMsg, resultCode, respond_time };
                        mainForm.Invoke(invokeMethod, curResult);

                        errMsg = Convert.ToString(curResult[1]);
                        resultCode = Convert.ToInt32(curResult[2]);
                        respond_time = Convert.ToString(curResult[3]);
                    }
                    else
                    {
                        invokeMethod(jsonInput, ref errMsg, ref resultCode, ref respond_time);
                    }
                }
                else
                {
                    invokeMethod(jsonInput, ref errMsg, ref resultCode, ref respond_time);
                }


                // The second ref argument carries the component's JSON reply; null or empty means
                // the invocation failed or returned nothing.
                if (!string.IsNullOrEmpty(errMsg))
                {
                    var curResultData = JsonConvert.DeserializeObject<dynamic>(errMsg);

                    // infcode comes from the ref code, which OnCallDllMethod changes only when it
                    // throws, not from an infcode field inside the reply.
                    result.infcode = resultCode;
                    result.respond_time = Convert.ToString(curResultData.inf_refmsgid);
                    result.refmsg_time = Convert.ToString(curResultData.refmsg_time);
                    result.respond_time = Convert.ToString(curResultData.respond_time);
                    result.err_msg = Convert.ToString(curResultData.err_msg);
                    result.signtype = Convert.ToString(curResultData.signtype);
                    result.cainfo = Convert.ToString(curResultData.cainfo);
                    if (result.infcode == 0)
                    {
                        // The output payload is copied only for code 0; fields such as err_msg are
                        // copied regardless.
                        result.output = curResultData.output;
                    }

                }
                else
                {
                    cl.Error($"读卡失败，输入：{jsonInput}");
                    result.infcode = -1;
                    result.err_msg = "读卡失败，请重试！";
                }
            }
            catch (Exception ex)
            {
                cl.Error($"读卡失败：{ex.Message}");
                result.infcode = -1;
                result.err_msg = ex?.Message;
            }
            return result;
        }

        /// <summary>
        /// Mirrors OnCallDllMethod's signature so it can be passed to Control.Invoke; the three ref
        /// parameters carry the results back.
        /// </summary>
        private delegate void YhInterfaceCallDelegate(
        string dataXml, ref string resultString, ref int appCode, ref string msg);

        /// <summary>
        /// 用反射调用dll，ComVisible 属性设为false情况下
        /// </summary>
        /// <param name="dataXml"></param>
        /// <param name="result"></param>
        /// <param name="code"></param>
        /// <param name="message"></param>
        private void OnCallDllMethod(string dataXml, ref string result, ref int code, ref string message)
        {
            try
            {
                // This ProgID also serves as the app-settings key. If that key is present, its
                // value names a .NET type loaded with Type.GetType(typeName, true), which throws
                // when the type is missing; otherwise the COM ProgID is resolved.
                string comProgID = "YinHai.XJ.Actual.Interface.New";
                string strMsg = string.Empty;
                // 没有COM的环境（Mono）由设置把 ProgID 指向替代的类型
                Type objType = System.Configuration.ConfigurationManager.AppSettings[comProgID] is string typeName ? Type.GetType(typeName, true) : Type.GetTypeFromProgID(comProgID);
                // A fresh component instance is created on every call; no instance is cached
                // between card reads.
                var comObj = Activator.CreateInstance(objType);

                // 定义可修改的参数
                object[] invokeArgs = { "1401", dataXml, strMsg };

                // 定义参数修饰符，标记自定义参数为输出参数（支持引用回传）
                var modifier = new ParameterModifier(3)
                {
                    [0] = false,
                    [1] = false,
                    [2] = true
                };
                // Marking only the third argument as by-reference lets gxyb_call write its reply
                // into invokeArgs[2]. The first argument, "1401", and the request JSON are passed
                // by value.
                var modifiers = new[] { modifier };

                // 绑定参数
                var bindFlags = BindingFlags.InvokeMethod;

                objType.InvokeMember(
                    "gxyb_call",
                    bindFlags,
                    null,
                    comObj,
                    invokeArgs,       // 绑定自定义参数（需传递引用）
                    modifiers,
                    global::System.Globalization.CultureInfo.CurrentCulture,
                    null              // 命名参数置空
                );


                // 获取输出参数值
                string comCallRs = invokeArgs[2].ToString();
                // On success only result is set; code and message keep the values the caller
                // passed in.
                result = comCallRs;
            }
            catch (Exception ex)
            {
                // Any failure, including a missing type or ProgID, ends here. code becomes -1 and
                // result becomes null, which ReadCard reports as a failed read.
                cl.Info("获取银海接口新方法异常:" + ex.Message + "," + ex.StackTrace);
                code = -1;
                message = ex?.Message;
                result = null;
            }
        }

        /// <summary>
        /// Returns a sign number for later transactions. It reuses the cached one while still valid
        /// and otherwise obtains and stores a new one in the shared settings, which later calls
        /// then reuse.
        /// </summary>
        public virtual InsuranceApiOutput SignIn(InsuranceApiInput input)
        {
            var result = new InsuranceApiOutput();
            try
            {
                // The cache is reused only when a sign number exists and today's midnight is
                // before the stored expiry. With an expiry of today at 20:00, DateTime.Today at
                // 00:00 compares lower, so the cached value is returned.
                if (!string.IsNullOrEmpty(InsuranceContext.Instance.InsuranceSetting.SignNo) && DateTime.Today.CompareTo(InsuranceContext.Instance.InsuranceSetting.SignExpiresTime) < 0)
                {
                    result.infcode = 0;
                    result.output = new
                    {
                        signinoutb = new
                        {
                            sign_no = InsuranceContext.Instance.InsuranceSetting.SignNo,
                            sign_time = InsuranceContext.Instance.InsuranceSetting.SignExpiresTime
                        }
                    };

                    return result;
                }

                // The test environment makes no call; it stores a fixed sign number valid for 12
                // hours.
                if (InsuranceContext.Instance.InsuranceSetting.Environment == InsuranceEnvironmentName.Test)
                {
                    InsuranceContext.Instance.InsuranceSetting.SignNo = "9001000001";
                    InsuranceContext.Instance.InsuranceSetting.SignExpiresTime = DateTime.Now.AddHours(12);
                }
                else
                {
                    // Transaction 9001 is sent with the configured IP, the operator from the
                    // request and the device MAC, which may be null.
                    input.common.infno = "9001";
                    input.input = new
                    {
                        signInput = new
                        {
                            ip = InsuranceContext.Instance.InsuranceSetting.Ip,
                            opter = input.common.opter,
                            mac_addr = AppBaseConfig.Instance.DeviceInfo?.Mac
                        }
                    };
                    var jsonOutput = DoBusinessHandle(input, out result);
                    // Both the return value and result.infcode must be 0. On failure the
                    // DoBusinessHandle output is returned as is and the cached values stay
                    // unchanged.
                    if (jsonOutput == 0 && result.infcode == 0)
                    {
                        InsuranceContext.Instance.InsuranceSetting.SignNo = result?.output?.signinoutb?.sign_no;
                        // The returned sign_time is stored as the expiry that the check at the top
                        // compares against.
                        InsuranceContext.Instance.InsuranceSetting.SignExpiresTime = result?.output?.signinoutb?.sign_time;
                    }
                    else
                    {
                        return result;
                    }

                }
                // Cache-hit, test and fresh sign-in paths all return the same signinoutb shape
                // built from the stored settings.
                result.infcode = 0;
                result.output = new
                {
                    signinoutb = new
                    {
                        sign_no = InsuranceContext.Instance.InsuranceSetting.SignNo,
                        sign_time = InsuranceContext.Instance.InsuranceSetting.SignExpiresTime
                    }
                };
            }
            catch (Exception ex)
            {
                result.infcode = -1;
                result.err_msg = "签到出错：" + ex.Message;
                cl.Error(ex);
            }
            return result;
        }
    }
}
