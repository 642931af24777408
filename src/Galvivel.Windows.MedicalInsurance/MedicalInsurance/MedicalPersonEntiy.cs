/*
 * Row of the medical_person table, also used as a JSON model whose serialized keys match the
 * property names one to one.
 */
using Galvivel.Windows.BaseModel.Enums;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Galvivel.Windows.MedicalInsurance.MedicalInsurance
{
    [Table("medical_person")]
    public class MedicalPersonEntiy
    {
        [JsonProperty("id")]
        public string id { get; set; }
        
        [JsonProperty("acc_no")]
        public string acc_no { get; set; }
        
        [JsonProperty("acc_pwd")]
        public string acc_pwd { get; set; }
        
        /// <summary>
        /// begntime and endtime are nullable, so either bound may be absent, and Json.NET writes a
        /// missing bound as null by default.
        /// </summary>
        [JsonProperty("begntime")]
        public DateTime? begntime { get; set; }
        
        [JsonProperty("certno")]
        public string certno { get; set; }
        
        [JsonProperty("chg_rea")]
        public string chg_rea { get; set; }
        
        [JsonProperty("dept_code")]
        public string dept_code { get; set; }
        
        [JsonProperty("dept_name")]
        public string dept_name { get; set; }
        
        [JsonProperty("endtime")]
        public DateTime? endtime { get; set; }
        
        [JsonProperty("hi_dr_flag")]
        public string hi_dr_flag { get; set; }
        
        [JsonProperty("prac_cert_no")]
        public string prac_cert_no { get; set; }
        
        [JsonProperty("prac_psn_cert")]
        public string prac_psn_cert { get; set; }
        
        [JsonProperty("prac_psn_code")]
        public string prac_psn_code { get; set; }
        
        [JsonProperty("prac_psn_name")]
        public string prac_psn_name { get; set; }
        
        [JsonProperty("prac_psn_type")]
        public string prac_psn_type { get; set; }
        
        [JsonProperty("psn_cert_type")]
        public string psn_cert_type { get; set; }

        /// <summary>
        /// Set if this entity has been deleted.
        /// </summary>
        [JsonProperty("is_del")]
        public sbyte is_del { get; set; }
        /// <summary>
        /// create_time is a non-nullable DateTime, so a record deserialized without it holds
        /// DateTime.MinValue.
        /// </summary>
        [JsonProperty("create_time")]
        public DateTime create_time { get; set; }
        /// <summary>
        /// update_time has no JsonProperty, but Json.NET falls back to the property name, so it is
        /// still read and written as update_time.
        /// </summary>
        public DateTime update_time { get; set; }
    }
}
