namespace Galvivel.Windows.Models.CloudConsultingRoom.Organize
{
    public class ChangeDoctorOrganizeInput
    {
        /// <summary>
		/// 机构id
		/// </summary>
		public string caOrganizeId { get; set; }

		/// <summary>
		/// 医生id
		/// </summary>
		public string doctorId { get; set; }

		/// <summary>
		/// 患者机构关系id
		/// </summary>
		public string organizeId { get; set; }
		/// <summary>
		/// Auth token sent in the body together with the three ids.
		/// </summary>
		public string token { get; set; }
	}
}
