/*
 * Defines the generic request envelope for the insurance service: string header fields plus a
 * typed input payload. PostInsurenceData reads input back through an InsuranceInput<object> cast
 * to find the save file name for binary replies.
 */
namespace Galvivel.Windows.MedicalInsurance.MedicalInsurance
{
    public class InsuranceInput<T>
    {
        public string infno { get; set; }
        public string msgid { get; set; }
        public string mdtrtarea_admvs { get; set; }
        public string insuplc_admdvs { get; set; }
        public string opter_type { get; set; }
        public string opter { get; set; }
        public string opter_name { get; set; }
        public string inf_time { get; set; }
        public string fixmedins_code { get; set; }
        public string fixmedins_name { get; set; }
        public string sign_no { get; set; }
        public string recer_sys_code { get; set; }
        public string dev_no { get; set; }
        public string dev_safe_info { get; set; }
        public string cainfo { get; set; }
        public string signtype { get; set; }
        public string infver { get; set; }
        public string serv_code { get; set; }
        public string serv_sign { get; set; }
        public string app_id { get; set; }
        /// <summary>
        /// The business payload; its type T is the only part that varies between requests.
        /// </summary>
        public T input { get; set; }
        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        public string enc_type { get; set; } = "";
    }
}
