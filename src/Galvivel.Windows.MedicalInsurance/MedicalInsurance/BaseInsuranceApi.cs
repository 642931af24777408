/*
 * Assembles the common request envelope for medical insurance interface calls, and defines the
 * envelope models used by electronic prescription and electronic voucher exchanges.
 * InitInputParameter reads the common block of an InsuranceApiInput and keeps the caller's values
 * where they are present. It fills empty fields from InsuranceContext.Instance.InsuranceSetting
 * and then attaches the business payload. The area codes are normalised last, after every fallback
 * has been applied. The prescription and voucher classes are plain generic containers whose
 * constructors only seed default header values.
 */
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.DataAccess;
using Galvivel.Windows.DataAccess.Modals;
using Galvivel.Windows.MedicalInsurance.DataModal;
using Galvivel.Windows.MedicalInsurance.DataModalJson.Input;
using Galvivel.Windows.MedicalInsurance.DataModalJson.InterMedicalInsurance;
using System;

namespace Galvivel.Windows.MedicalInsurance.MedicalInsurance
{
    /// <summary>
    /// Holds no state of its own; each call reads the shared InsuranceContext singleton settings
    /// when it runs, so those settings must be available before the first call.
    /// </summary>
    public class BaseInsuranceApi
    {
        /// <summary>
        /// 初始化接口参数
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="param"></param>
        /// <returns></returns>
        public InsuranceInput<object> InitInputParameter<T>(InsuranceApiInput param)
        {
            InsuranceInput<object> input = new InsuranceInput<object>();
            var mdtrtarea_admvs = string.IsNullOrEmpty(param.common.mdtrtarea_admvs) ? InsuranceContext.Instance.InsuranceSetting.MdtrtareaAdmvs : param.common.mdtrtarea_admvs;
            // An empty msgid becomes the institution code followed by an 18-digit local timestamp
            // in the form yyyyMMddHHmmssffff, which runs down to ten-thousandths of a second.
            var msgid = string.IsNullOrEmpty(param.common.msgid) ? $"{InsuranceContext.Instance.InsuranceSetting.InsureCode}{DateTime.Now:yyyyMMddHHmmssffff}" : param.common.msgid;
            input.infno = param.common.infno;
            input.msgid = msgid;//消息号与交易编码变为默认值
            input.mdtrtarea_admvs = mdtrtarea_admvs;
            // The literal "000000" for the insured place is treated like a missing value and
            // replaced by the resolved treatment area, which may itself have come from settings.
            input.insuplc_admdvs = param.common.insuplc_admdvs == "000000" ? mdtrtarea_admvs : param.common.insuplc_admdvs;
            input.recer_sys_code = "YBXT";
            input.signtype = "SM2";
            input.infver = "V1.0";
            input.sign_no = param.common.sign_no;
            input.opter_type = "1";//经办人类型:1-人;2-机构
            input.opter = param.common.opter;
            input.opter_name = param.common.opter_name;
            // A caller-supplied inf_time is kept verbatim; otherwise the current local time is
            // formatted to the second.
            input.inf_time = string.IsNullOrEmpty(param.common.inf_time) ? DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") : param.common.inf_time;
            // The institution code and name fall back independently, so a caller can override one
            // and still get the configured value for the other.
            input.fixmedins_code = string.IsNullOrEmpty(param.common.fixmedins_code) ? InsuranceContext.Instance.InsuranceSetting.InsureCode : param.common.fixmedins_code;
            input.fixmedins_name = string.IsNullOrEmpty(param.common.fixmedins_name) ? InsuranceContext.Instance.InsuranceSetting.InstitutionName : param.common.fixmedins_name;
            if (param.common.infno == "3301" || param.common.infno == "3302")    //公卫接口改为6位自动补00
            {
                // Keeps the first four characters and appends "00", so "123456" becomes "123400";
                // the code needs at least four characters or Substring throws.
                input.mdtrtarea_admvs = input.mdtrtarea_admvs.Substring(0, 4) + "00";
                // An empty insured place falls back to the local treatment-area variable before
                // truncation, so in that case both codes end up with the same four-character
                // prefix plus "00".
                input.insuplc_admdvs = (string.IsNullOrEmpty(input.insuplc_admdvs) ? mdtrtarea_admvs : input.insuplc_admdvs).Substring(0, 4) + "00";
            }
            // The payload reference is attached as given; nothing in it is inspected or validated
            // here.
            input.input = param.input;

            return input;

        }

    }
    /// <summary>
    /// 入参模型
    /// </summary>
    public class ElectronicPrescriptionInput<T>
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ElectronicPrescriptionInput()
        {

        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ElectronicPrescriptionInput(T input)
        {
            // Only this overload seeds the version and algorithm names; the parameterless
            // constructor leaves every property null, and appId, encData and signData stay unset
            // in both.
            this.version = "1.0.0";//版本号
            this.encType = "SM4";   //加密算法
            this.signType = "SM2";  //签名算法
            // The timestamp is fixed at construction, so it reflects when the object was built
            // rather than when it is sent.
            this.timestamp = DateTime.Now.ToString("yyyyMMddHHmmss"); //时间
            this.data = input;
        }

        /// <summary>
        /// 机构编码
        /// </summary>
        public string appId { get; set; }

        /// <summary>
        /// 接口版本
        /// </summary>
        public string version { get; set; }

        /// <summary>
        /// 时间戳。业务系统生成交易的时间，格式 yyyyMMddHHmmss。
        /// </summary>
        public string timestamp { get; set; }

        /// <summary>
        /// 业务数据加密算法。SM4-国密SM4算法
        /// </summary>
        public string encType { get; set; }

        /// <summary>
        /// 业务加密数据
        /// </summary>
        public string encData { get; set; }

        /// <summary>
        /// 业务签名算法。当前支持算法为 SM2：SM2国密SM2算法。
        /// </summary>
        public string signType { get; set; }

        /// <summary>
        /// 业务签名数据
        /// </summary>
        public string signData { get; set; }

        /// <summary>
        /// 业务数据
        /// </summary>
        public T data { get; set; }


    }

    /// <summary>
    /// 出参模型
    /// </summary>
    public class ElectronicPrescriptionOutput<T>
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ElectronicPrescriptionOutput()
        {

        }

        /// <summary>
        /// 返回码
        /// </summary>
        public int code { get; set; }

        /// <summary>
        /// 机构编码
        /// </summary>
        public string appId { get; set; }

        /// <summary>
        /// 时间戳
        /// </summary>
        public string timestamp { get; set; }

        /// <summary>
        /// 业务数据加密算法
        /// </summary>
        public string encType { get; set; }

        /// <summary>
        /// 业务签名算法
        /// </summary>
        public string signType { get; set; }

        /// <summary>
        /// 加密业务报文
        /// </summary>
        public string encData { get; set; }

        /// <summary>
        /// 业务签名数据
        /// </summary>
        public string signData { get; set; }

        /// <summary>
        /// 返回信息描述
        /// </summary>
        public string message { get; set; }

        /// <summary>
        /// 是否成功（true成功，false失败）
        /// </summary>
        public bool success { get; set; }

        /// <summary>
        /// 交易类型
        /// </summary>
        public string type { get; set; }

        /// <summary>
        /// 解密数据
        /// </summary>
        public T data { get; set; }
    }
    /// <summary>
    /// 电子票据-入参模型
    /// </summary>
    public class ElectronicVoucherInput<T>
    {
        public ElectronicVoucherInput()
        {
            // Starts extra as an empty object, so a new instance never has a null extra unless a
            // caller sets one.
            extra = new object();
        }

        /// <summary>
        /// 机构编码
        /// </summary>
        public string orgId { get; set; }
        /// <summary>
        /// 交易码
        /// </summary>
        public string transType { get; set; }
        /// <summary>
        /// 业务数据
        /// </summary>
        public T data { get; set; }
        /// <summary>
        /// 额外信息
        /// </summary>
        public object extra { get; set; }
    }
}
