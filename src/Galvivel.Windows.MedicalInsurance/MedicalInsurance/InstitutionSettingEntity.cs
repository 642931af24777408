using Galvivel.Windows.BaseModel.Enums;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Galvivel.Windows.MedicalInsurance.MedicalInsurance
{
    /// <summary>
    /// The table name comes from this attribute, not the class name. Renaming the class keeps the
    /// mapping; changing this string moves it to another table.
    /// </summary>
    [Table("institution_setting")]
    public class InstitutionSettingEntity
    {
        //
        // 摘要:
        //     Primary key
        public string id { get; set; }

        /// <summary>
        /// 养老代码
        /// </summary>
        public string institution_code { get; set; }
        /// <summary>
        /// 医保代码
        /// </summary>
        public string insure_code { get; set; }
        /// <summary>
        /// 机构名称
        /// </summary>
        public string institution_name { get; set; }
        /// <summary>
        /// 机构类型
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 医保机构地址
        /// </summary>
        public string addr { get; set; }
        /// <summary>
        /// 医保服务机构编码
        /// </summary>
        public string serv_code { get; set; }
        /// <summary>
        /// 医疗服务机构签名
        /// </summary>
        public string serv_sign { get; set; }
        /// <summary>
        /// 行政区划代码
        /// </summary>
        public string mdtrtarea_admvs { get; set; }
        /// <summary>
        /// 医保机构电话
        /// </summary>
        public string tel { get; set; }
        /// <summary>
        /// 城市
        /// </summary>
        public string city { get; set; }
        /// <summary>
        /// 医院级别
        /// </summary>
        public string hosp_lv { get; set; }
        /// <summary>
        /// 应用ID
        /// </summary>
        public string app_id { get; set; }
        /// <summary>
        /// 应用密钥
        /// </summary>
        public string app_secret { get; set; }
        /// <summary>
        /// 本地PC私钥
        /// </summary>
        public string private_key { get; set; }
        /// <summary>
        /// 医保服务器公钥
        /// </summary>
        public string public_key { get; set; }
        /// <summary>
        /// 第三方主机ID
        /// </summary>
        public string foreign_id { get; set; }
        /// <summary>
        /// 医保请求UserId
        /// </summary>
        public string ins_user_id { get; set; }
        /// <summary>
        /// 医保请求Password
        /// </summary>
        public string ins_password { get; set; }
        /// <summary>
        /// 医保请求的客户端私钥
        /// </summary>
        public string ins_client_private_key { get; set; }
        /// <summary>
        /// 医保请求的客户端公钥
        /// </summary>
        public string ins_client_public_key { get; set; }
        /// <summary>
        /// 医保请求的AppId
        /// </summary>
        public string ins_app_id { get; set; }
        /// <summary>
        /// 医保请求的AppSecret
        /// </summary>
        public string ins_app_secret { get; set; }
        /// <summary>
        /// 医保服务器公钥
        /// </summary>
        public string ins_server_public_key { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string memo { get; set; }
        /// <summary>
        /// Set if this entity has been deleted.
        /// </summary>
        [JsonProperty("is_del")]
        public sbyte is_del { get; set; }
        /// <summary>
        /// This is a non-nullable DateTime, so JSON without create_time leaves it at
        /// DateTime.MinValue rather than null. Callers cannot tell "not sent" apart from a real
        /// value.
        /// </summary>
        [JsonProperty("create_time")]
        public DateTime create_time { get; set; }
        /// <summary>
        /// Unlike create_time and is_del, this has no JsonProperty, so its JSON key follows the
        /// property name. Renaming the property changes the key other systems see.
        /// </summary>
        public DateTime update_time { get; set; }
    }
}
