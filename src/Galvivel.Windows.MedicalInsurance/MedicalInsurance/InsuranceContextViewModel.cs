/*
 * Plain data shapes for serialising the insurance context and a person's insurance record with
 * Newtonsoft.Json. InsuranceContextViewModel mirrors much of InsuranceContextInfo under snake_case
 * names and embeds a PersonInfo. PersonInfo groups one base record with lists of insurance and
 * identity records. Properties without a JsonProperty attribute are written under their own names,
 * so renaming one changes the JSON key.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Galvivel.Windows.MedicalInsurance.MedicalInsurance
{
    /// <summary>
    /// Defaults are set only on the last three members; the rest start as null, zero or the enum's
    /// zero value.
    /// </summary>
    public class InsuranceContextViewModel
    {
        /// <summary>
        /// 本地化版本号
        /// </summary>
        public string version { get; set; }
        /// <summary>
        /// 内部版本号
        /// </summary>
        public int inner_verion { get; set; }
        /// <summary>
        /// 环境名称
        /// </summary>
        public InsuranceEnvironmentName environment { get; set; }
        /// <summary>
        /// 前置机所属科区
        /// </summary>
        public string area { get; set; }



        /// <summary>
        /// 网关地址
        /// </summary>
        public string gateway_url { get; set; }
        /// <summary>
        /// 药房服务地址
        /// </summary>
        public string pharmacy_url { get; set; }
        /// <summary>
        /// 诊间服务场景地址
        /// </summary>
        public string clinic_url { get; set; }
        public bool is_tool { get; set; }

        /// <summary>
        /// 账号
        /// </summary>
        public string acc_no { get; set; }
        /// <summary>
        /// 密码
        /// </summary>
        public string acc_pwd { get; set; }
        /// <summary>
        /// 医疗机构编码
        /// </summary>
        public string institution_code { get; set; }
        /// <summary>
        /// 医疗机构名称
        /// </summary>
        public string institution_name { get; set; }
        /// <summary>
        /// 参保机构编码
        /// </summary>
        public string insure_code { get; set; }
        /// <summary>
        /// 经办人证件号
        /// </summary>
        public string certno { get; set; }
        /// <summary>
        /// 经办人编码
        /// </summary>
        public string prac_psn_code { get; set; }
        /// <summary>
        /// 经办人姓名
        /// </summary>
        public string prac_psn_name { get; set; }
        /// <summary>
        /// 经办人证件类型
        /// </summary>
        public string prac_psn_type { get; set; }
        /// <summary>
        /// 开单科室编码
        /// </summary>
        public string dept_code { get; set; }
        /// <summary>
        /// 开单科室名称
        /// </summary>
        public string dept_name { get; set; }
        /// <summary>
        /// 就诊地区编码
        /// </summary>
        public string mdtrtarea_admvs { get; set; }
        /// <summary>
        /// 移动支付定点机构编码
        /// </summary>
        public string foreign_org_id { get; set; }
        /// <summary>
        /// Null until assigned, because no instance is created here, so callers must check it
        /// before reading its baseinfo or lists.
        /// </summary>
        public PersonInfo person_info { get; set; }

        /// <summary>
        /// Defaults to Clinic, and the two strings below default to empty, so a new object holds no
        /// null for them unless the JSON explicitly supplies null.
        /// </summary>
        public DataSourceType data_source_type { get; set; } = DataSourceType.Clinic;
        /// <summary>
        /// 内部系统Token
        /// </summary>
        public string internal_system_token { get; set; } = string.Empty;
        public string sign_no { get; set; } = string.Empty;
    }

    /// <summary>
    /// baseinfo and both lists stay null when their JSON keys are absent.
    /// </summary>
    public class PersonInfo
    {
        public PersonalInfoBaseinfo baseinfo { get; set; }
        public List<PersonalInfoNsuinfo> insuinfo { get; set; }
        public List<PersonalInfoIdetinfo> idetinfo { get; set; }
    }

    /// <summary>
    /// Each JsonProperty repeats the property name, except that ecToken and businessToken map to
    /// ec_token and business_token.
    /// </summary>
    public class PersonalInfoBaseinfo
    {
        [JsonProperty("psn_no")]
        public string psn_no { get; set; }
        [JsonProperty("psn_cert_type")]
        public string psn_cert_type { get; set; }
        [JsonProperty("certno")]
        public string certno { get; set; }
        [JsonProperty("psn_name")]
        public string psn_name { get; set; }
        [JsonProperty("gend")]
        public string gend { get; set; }
        [JsonProperty("naty")]
        public string naty { get; set; }
        [JsonProperty("brdy")]
        public string brdy { get; set; }
        /// <summary>
        /// age is nullable, so a missing or null age stays null instead of becoming 0.
        /// </summary>
        [JsonProperty("age")]
        public decimal? age { get; set; }
        [JsonProperty("ec_token")]
        public string ecToken { get; set; }
        [JsonProperty("business_token")]
        public string businessToken { get; set; }

    }

    public class PersonalInfoNsuinfo
    {
        /// <summary>
        /// balc is nullable for the same reason as age; the date fields below are kept as raw
        /// strings with no parsing.
        /// </summary>
        [JsonProperty("balc")]
        public decimal? balc { get; set; }
        [JsonProperty("insutype")]
        public string insutype { get; set; }
        [JsonProperty("psn_type")]
        public string psn_type { get; set; }
        [JsonProperty("psn_insu_stas")]
        public string psn_insu_stas { get; set; }
        [JsonProperty("psn_insu_date")]
        public string psn_insu_date { get; set; }
        [JsonProperty("paus_insu_date")]
        public string paus_insu_date { get; set; }

        [JsonProperty("cvlserv_flag")]
        public string cvlserv_flag { get; set; }

        [JsonProperty("insuplc_admdvs")]
        public string insuplc_admdvs { get; set; }

        [JsonProperty("emp_name")]
        public string emp_name { get; set; }
    }
    /// <summary>
    /// begntime and endtime are plain strings, so any ordering or validity check on them is left to
    /// the caller.
    /// </summary>
    public class PersonalInfoIdetinfo
    {
        [JsonProperty("psn_idet_type")]
        public string psn_idet_type { get; set; }

        [JsonProperty("psn_type_lv")]
        public string psn_type_lv { get; set; }
        [JsonProperty("memo")]
        public string memo { get; set; }

        [JsonProperty("begntime")]
        public string begntime { get; set; }
        [JsonProperty("endtime")]
        public string endtime { get; set; }
    }
}
