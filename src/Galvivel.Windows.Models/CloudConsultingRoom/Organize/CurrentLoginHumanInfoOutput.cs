/*
 * Describes the logged-in person's links across roles. For patient, doctor and staff it keeps
 * paired organize ids, one plain and one prefixed with ca. Every field is a string except
 * userType, a nullable int, so dates and the isDel flag arrive as text.
 */
namespace Galvivel.Windows.Models.CloudConsultingRoom.Organize
{
    public class CurrentLoginHumanInfoOutput
    {
        public string caDoctorId { get; set; }
        public string caHumanId { get; set; }
        public string caPatientId { get; set; }
        public string createTime { get; set; }
        public string doctorCaOrganizeId { get; set; }
        public string doctorOrganizeId { get; set; }
        public string id { get; set; }
        /// <summary>
        /// isDel is a string here, so code checking it must compare text rather than numbers.
        /// </summary>
        public string isDel { get; set; }
        public string organizeDoctorId { get; set; }
        /// <summary>
        /// 机构员工id
        /// </summary>
        public string organizeStaffId { get; set; }
        public string organizePatientId { get; set; }
        public string patientCaOrganizeId { get; set; }
        public string patientOrganizeId { get; set; }
        public string remark { get; set; }
        public string updateTime { get; set; }

        /// <summary>
        /// 药师关联机构ID
        /// </summary>
        public string staffCaOrganizeId { get; set; }

        public string caOrganizeStaffId { get; set; }

        public string staffOrganizeId { get; set; }
        /// <summary>
        /// 用户code,0-患者、1-医生、2-机构、3-药师
        /// </summary>
        public int? userType { get; set; }
    }
}
