/*
 * Two request bodies: one holds a consultation record id with its organization code, the other
 * holds just a doctor id.
 */
namespace Galvivel.Windows.Models.HttpInput.Inquiry
{
    /// <summary>三方医生挂断检验结果模型</summary>
    public class PatientHangupModel
    {
        /// <summary>咨询记录编号</summary>
        public string id { get; set; }

        /// <summary>三方机构编号</summary>
        public string organize { get; set; }
    }

    /// <summary>UpdateDoctorModel登录时上报参数模型</summary>
    public class DoctorIdModel
    {
        public string doctorId { get; set; }
    }
}
