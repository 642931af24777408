/*
 * Connects the client to medical insurance services over four channels: a JSON HTTP gateway for
 * numbered transactions, a signed and encrypted HTTP channel for electronic prescriptions, a
 * native library call for electronic voucher transactions, and a late-bound COM component for card
 * reading. All of them read URLs, keys and institution codes from the shared
 * InsuranceContext.Instance.InsuranceSetting. SignIn also caches the sign number and its expiry in
 * that setting. It reuses the cached number while it is valid and otherwise sends transaction 9001
 * through DoBusinessHandle. ReadCard marshals the COM call onto the UI thread of the first open
 * form when called from another thread.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using NLog;
using Galvivel.Windows.Common;
using NPOI.SS.Formula.Functions;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Interface;
using Galvivel.Windows.Common.KeyNames;
using Newtonsoft.Json;
using Galvivel.Windows.Common.Helper;
using Galvivel.Windows.Models.General;
using Newtonsoft.Json.Linq;
using Galvivel.Windows.MedicalInsurance.EmbeddedDll;
using System.Reflection;
using System.Globalization;
using Galvivel.Windows.MedicalInsurance.MedicalInsurance.InsuranceApi.YinHaiInsurance;
using interop.yh_gxyb_20250804;
using static Galvivel.Windows.Models.ViewModel.ReadCardViewModel;
using Galvivel.Windows.Common.Utils;
using System.Windows.Forms;

namespace Galvivel.Windows.MedicalInsurance.MedicalInsurance
{
    /// <summary>
    /// Inherits request building from YinhaiApi and exposes the insurance operations through
    /// IInsuranceApi.
    /// </summary>
    public  class GuangXiApi: YinhaiApi, IInsuranceApi
    {
        /// <summary>
        /// One logger per class. Every channel logs its request before the call and its response
        /// after it.
        /// </summary>
        protected ILogger logger = LogManager.GetCurrentClassLogger();

        public GuangXiApi():base()
        {
        }

        public virtual int DoBusinessHandle(InsuranceApiInput input, out InsuranceApiOutput output)
        {
            // The base class builds the request envelope from input. Its infno tags both log lines
            // so that start and end can be paired.
            var request = InitInputParameter<object>(input);
            output = new InsuranceApiOutput();
            var result = InsuranceContext.Instance.InsuranceSetting.InsuranceApiUrl;
            var requestStr = ConvertUtil.SerializeObjectNullToEmpty(request);
            logger.Info($"【{ request.infno}】调用医保接口开始 url：{result}，明文入参: {requestStr}");
            // Posts the envelope with a timeout of 60 to the configured gateway URL. The reply is
            // then mapped field by field onto InsuranceApiOutput.
            var response = InsuranceHttpUtil.PostInsurenceData<object, InsuranceInput<object>>(result, request, null, 60);
            output = ExtendHelper.MapTo<InsuranceOutput<object>, InsuranceApiOutput>(response);
            var outputStr = ConvertUtil.SerializeObjectNullToEmpty(output);
            logger.Info($"【{ request.infno}】调用医保接口结束: {outputStr}");
            // The return value is the gateway's infcode. -1 is returned only when mapping produced
            // no object, so callers such as SignIn check both this value and output.infcode.
            if (output != null)
            {
                return output.infcode;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// 电子处方
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public virtual ElectronicPrescriptionOutput<object> EPBusinessHandle(InsuranceApiInput input)
        {
            // The method name is the last path segment. For example, a sub_path ending in
            // "/rxInfoVerify" yields "rxInfoVerify", which tags the logs and selects which
            // payloads are hidden from them.
            var url = InsuranceContext.Instance.InsuranceSetting.ElectronicPrescriptionUrl +input.config.sub_path;
            var apiMethod = url.Split('/').Last();
            ElectronicPrescriptionOutput<object> result = new ElectronicPrescriptionOutput<object>();
            var dateInput = new ElectronicPrescriptionInput<object>(input.input);
            dateInput.appId = InsuranceContext.Instance.InsuranceSetting.EpAppId;
            dateInput.encType = "SM4";
            dateInput.signType = "SM2";
            // The timestamp is milliseconds since the Unix epoch, taken in UTC and written as
            // text. One second past the epoch gives "1000".
            dateInput.timestamp = (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds.ToString();
            dateInput.version = "1.0.0";
            // Round-trips the envelope through JSON into a JObject, because SMUtil.sign takes the
            // fields as a JSON object rather than a typed input.
            var dateInputJObject = ConvertUtil.DeserializeJsonToObject<Newtonsoft.Json.Linq.JObject>(ConvertUtil.SerializeObject(dateInput));

            // The signature covers the plaintext envelope and uses the app secret and the client
            // private key. The payload itself travels separately as encData, encrypted with the
            // app id and secret.
            var signData = SMUtil.sign(dateInputJObject, InsuranceContext.Instance.InsuranceSetting.EpAppSecret, InsuranceContext.Instance.InsuranceSetting.EpClientPrivteKey);
            var data = new
            {
                appId = dateInput.appId,
                encType = dateInput.encType,
                signType = dateInput.signType,
                timestamp = dateInput.timestamp,
                version = dateInput.version,
                signData = signData,
                encData = SMUtil.encrypt(ConvertUtil.SerializeObject(input.input), InsuranceContext.Instance.InsuranceSetting.EpAppId, InsuranceContext.Instance.InsuranceSetting.EpAppSecret),
            };
            // For rxInfoVerify the request is not written to the log. For rxInfoDld the response
            // is left out instead, at the end of the call.
            if (apiMethod != "rxInfoVerify")
            {
                logger.Info($"【{apiMethod}】调用电子处方接口开始: 原文: {ConvertUtil.SerializeObject(dateInput)}"
                + $"密文: {ConvertUtil.SerializeObject(data)}");
            }
            else
            {
                logger.Info($"【{apiMethod}】调用电子处方接口开始: 原文: 略，密文: 略");

            }
            var response = InsuranceHttpUtil.PostElectronicPrescriptionData<string, object>(url, data, null, 60);
            // The reply is decrypted only when code is 0 and encData is non-empty. If code is 0
            // but encData is empty, the else branch keeps code 0, so the result is returned as a
            // success with no data.
            if (response.code == 0 && !string.IsNullOrEmpty(response.encData))
            {
                var rsdata = SMUtil.decrypt(response.encData, InsuranceContext.Instance.InsuranceSetting.EpAppId, InsuranceContext.Instance.InsuranceSetting.EpAppSecret);
                // The decrypted text is parsed as untyped JSON. Callers read the fields they need
                // from data.
                result.data = JsonConvert.DeserializeObject<object>(rsdata);
                result.code = response.code;
                result.appId = response.appId;
                result.message = response.message;
                result.type = response.type;
                result.timestamp = response.timestamp;
                result.success = response.success;
                result.signType = response.signType;
                result.signData = response.signData;
                result.encType = response.encType;
                result.encData = response.encData;
            }
            else
            {
                // response?.message implies response may be null, but response.code is read
                // unguarded on this line and in the condition above.
                result.code = response.code;
                result.message = $"接口【{apiMethod}】调用失败！" + response?.message;
            }
            if (apiMethod != "rxInfoDld")
            {
                logger.Info($"【{apiMethod}】调用电子处方接口结束: 原文: {ConvertUtil.SerializeObject(result)}" + $"密文: {ConvertUtil.SerializeObject(response)}");
            }
            else
            {
                logger.Info($"【{apiMethod}】调用电子处方接口结束: 原文: 略，密文: 略");

            }
            // Any non-zero code has its message rewritten to include the code. Code 500067 also
            // gets a hint appended telling the user to read the person's information again.
            if (result.code == 0)
            {
                return result;
            }
            else
            {
                var temp = string.Empty;
                if(result.code == 500067)
                {
                    temp = "，请重新读取人员信息后再查！";
                }
                result.message = $"错误代码：{result.code}，错误信息：{result?.message}" + temp;
                return result;
            }
        }

        /// <summary>
        /// 医药凭证系统业务
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public virtual ElectronicVoucherOutput<object> EVBusinessHandle(InsuranceApiInput input)
        {
            var requestData = new ElectronicVoucherInput<object>
            {
                transType = input.common.infno,
                data = input.input,
                orgId = string.IsNullOrEmpty(input.common.fixmedins_code) ? InsuranceContext.Instance.InsuranceSetting.InsureCode : input.common.fixmedins_code,
            };
            var requestDataStr = JsonConvert.SerializeObject(requestData);
            logger.Info("电子凭证业务开始，输入:" + requestDataStr);
            // The native NationEcTrans call writes its JSON reply into this buffer, which starts
            // with capacity 2048.
            StringBuilder resData = new StringBuilder(2048);
            NeusoftDll.NationEcTrans(InsuranceContext.Instance.InsuranceSetting.ElectronicVoucherUrl, requestDataStr, resData);
            var resStr = resData.ToString();
            // The reply is deserialized straight into the output type. Deserialization happens
            // before the logging line, so a reply that fails to parse is never logged here.
            var res = JsonConvert.DeserializeObject<ElectronicVoucherOutput<object>>(resStr);
            logger.Info("电子凭证业务结束，输出:" + resStr);
            return res;
        }

        /// <summary>
        /// 初始化方法
        /// </summary>
        /// <returns></returns>
        public virtual InsuranceOutput<object> Init()
        {
            // Sets up nothing beyond logging. infcode is 0 unless the logging calls throw.
            InsuranceOutput<object> result = new InsuranceOutput<object>();
            try
            {
                logger.Warn("YinhaiApi Init start");
                var st = -1;
                object errMsg = null;
                logger.Warn($"YinhaiApi Init success {errMsg}{st}");
                result.infcode = 0;
            }
            catch (Exception ex)
            {
                logger.Error(ex, $"YinhaiApi Init failed");
                result.infcode = -1;
                result.err_msg = ex.Message;
            }
            return result;
        }

        public void DLLDispose()
        {
            try
            {
                // Creates a fresh COM object and calls its destroy method. Failures are only
                // logged, so disposal never throws to the caller.
                COClass_n_yh_interface_newClass dLL = new COClass_n_yh_interface_newClass();
                dLL.yh_interface_destroy();
            }
            catch (Exception ex)
            {
                logger.Error(ex, $"YinhaiApi Dispose failed");
            }
        }

        public virtual InsuranceOutput<object> ReadCard(object input)
        {
            InsuranceOutput<object> result = new InsuranceOutput<object>();
            try
            {
                var code = 0;
                var outputStr = string.Empty;
                var inputStr = ConvertUtil.SerializeObject(input);
                string xml = null;
                // Wraps YhInterfaceCall in a delegate so it can be passed to Control.Invoke.
                YhInterfaceCallDelegate fun = new YhInterfaceCallDelegate(YhInterfaceCall);
                // When a form is open and the current thread is not its UI thread, the call is
                // marshalled with Invoke. Invoke returns ref results through the args array, so
                // outputStr, code and xml are read back from args[1] to args[3]. In every other
                // case the delegate runs directly on the current thread.
                if (Application.OpenForms.Count > 0)
                {
                    var frm = Application.OpenForms[0];
                    if (frm.InvokeRequired)
                    {
                        Object[] args = { inputStr, outputStr, code, xml };
                        frm.Invoke(fun, args);
                        outputStr = Convert.ToString(args[1]);
                        code = Convert.ToInt32(args[2]);
                        xml = Convert.ToString(args[3]);
                    }
                    else
                    {
                        fun.Invoke(inputStr, ref outputStr, ref code, ref xml);
                    }
                }
                else
                {
                    fun.Invoke(inputStr, ref outputStr, ref code, ref xml);
                }
                // An empty outputStr is reported as a read failure with infcode -1. This includes
                // the null that YhInterfaceCall sets when the COM call throws.
                if (!string.IsNullOrEmpty(outputStr))
                {
                    // Parsed as dynamic, so fields missing from the reply come through as null
                    // rather than throwing.
                    dynamic output = JsonConvert.DeserializeObject<object>(outputStr);

                    // code changes only when the COM call throws. After a successful call it stays
                    // 0, so the reply's own fields decide what the caller sees.
                    result.infcode = code;
                    result.inf_refmsgid = output?.inf_refmsgid;
                    result.refmsg_time = output?.refmsg_time;
                    result.respond_time = output?.respond_time;
                    result.err_msg = output?.err_msg;
                    result.signtype = output?.signtype;
                    result.cainfo = output?.cainfo;
                    // The output payload is copied only for infcode 0. On failure the caller gets
                    // the header fields and err_msg.
                    if(result.infcode == 0)
                    {
                        result.output = output?.output;
                    }
                }
                else
                {
                    logger.Error($"读卡失败，输入：{inputStr}");
                    result.infcode = -1;
                    result.err_msg = $"读卡失败，请重试！";
                }
            }
            catch (Exception ex)
            {
                logger.Error($"读卡失败：{ex.Message}");
                result.infcode = -1;
                result.err_msg = ex?.Message;
            }
            return result;
        }

        public virtual InsuranceApiOutput SignIn(InsuranceApiInput input)
        {
            InsuranceApiOutput result = new InsuranceApiOutput();
            try
            {
                // Reuses the cached sign number while today's midnight is earlier than the expiry.
                // An expiry later today therefore counts as valid for the rest of the day.
                if (!string.IsNullOrEmpty(InsuranceContext.Instance.InsuranceSetting.SignNo) &&
                    DateTime.Today.CompareTo(InsuranceContext.Instance.InsuranceSetting.SignExpiresTime) < 0)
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
                }
                else
                {
                    // In the test environment no gateway call is made. A fixed sign number is
                    // stored, valid for 12 hours from now.
                    if (InsuranceContext.Instance.InsuranceSetting.Environment == InsuranceEnvironmentName.Test)
                    {
                        InsuranceContext.Instance.InsuranceSetting.SignNo = "9001000001";
                        InsuranceContext.Instance.InsuranceSetting.SignExpiresTime = DateTime.Now.AddHours(12);
                    }
                    else
                    {
                        // Overwrites infno and the payload on the caller's input object with the
                        // 9001 sign-in transaction. It carries the configured IP, the operator and
                        // the device MAC.
                        input.common.infno = "9001";
                        input.input = new
                        {
                            signIn = new
                            {
                                ip = InsuranceContext.Instance.InsuranceSetting.Ip,
                                opter_no = input.common.opter,
                                mac = AppBaseConfig.Instance.DeviceInfo?.Mac
                            }
                        };
                        // Success requires both a 0 return and infcode 0. The sign number and time
                        // are then stored in the shared settings for later calls and for the cache
                        // check above.
                        if (DoBusinessHandle(input, out result) == 0 && result.infcode == 0)
                        {
                            InsuranceContext.Instance.InsuranceSetting.SignNo = result?.output?.signinoutb?.sign_no;
                            InsuranceContext.Instance.InsuranceSetting.SignExpiresTime = result?.output?.signinoutb?.sign_time;
                        }
                        else
                        {
                            // On failure the gateway's output is returned unchanged. The fallback
                            // object is used only if there is none.
                            return result ?? new InsuranceApiOutput { infcode = -1, err_msg = "签到失败" };
                        }
                    }
                    // The test and gateway paths both rebuild output from the settings, giving the
                    // same shape as the cached path.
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
            }
            catch (Exception e)
            {
                // Any exception, including from the network call, becomes infcode -1 with the
                // message prefixed.
                result.infcode = -1;
                result.err_msg = "签到出错：" + e.Message;
                logger.Error(e);
            }
            return result;
        }

        /// <summary>
        /// The signature mirrors YhInterfaceCall's ref parameters, which is what allows it to be
        /// invoked through Control.Invoke.
        /// </summary>
        private delegate void YhInterfaceCallDelegate(string dataXml, ref string resultString, ref int appCode, ref string msg);
        private void YhInterfaceCall(string dataXml, ref string result, ref int code, ref string message)
        {
            try
            {
                string strMsg = string.Empty;

                // 通过 COM 组件名称获取类型
                // 没有COM的环境（Mono）由设置把 ProgID 指向替代的类型
                Type comType = System.Configuration.ConfigurationManager.AppSettings["YinHai.XJ.Actual.Interface.New"] is string typeName ? Type.GetType(typeName, true) : Type.GetTypeFromProgID("YinHai.XJ.Actual.Interface.New");

                // 创建 COM 组件的实例
                Object comObject = Activator.CreateInstance(comType);

                // 准备参数
                Object[] parameters = new Object[] { "1401", dataXml, strMsg };

                // 定义 ByRef 参数
                ParameterModifier pm = new ParameterModifier(3);
                // Only the third argument is marked by-ref. This lets the COM method write its
                // reply back into parameters[2].
                pm[0] = false;
                pm[1] = false;
                pm[2] = true;

                ParameterModifier[] modifiers = new ParameterModifier[] { pm };

                // 使用后期绑定调用 COM 组件的方法
                comType.InvokeMember("gxyb_call", BindingFlags.InvokeMethod, null, comObject, parameters, modifiers, CultureInfo.CurrentCulture, null);
                // After InvokeMember, parameters[2] holds the reply text. code and message are
                // left untouched on success. A null reply makes ToString throw, which is handled
                // by the catch below.
                var rs = parameters[2].ToString();
                result = rs;
            }
            catch(Exception ex)
            {
                // Failures are logged with the stack trace. code is set to -1 and result to null,
                // and ReadCard reports that as a read failure.
                logger.Info($"获取银海接口新方法异常:{ex.Message},{ex.StackTrace}");
                code = -1;
                message = ex?.Message;
                result = null;
            }
        }
    }
}
