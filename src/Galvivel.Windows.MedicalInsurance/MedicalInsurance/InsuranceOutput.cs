/*
 * Defines the reply envelope: infcode and err_msg report success or failure, and the dynamic
 * output holds the payload or a saved file path.
 */
namespace Galvivel.Windows.MedicalInsurance.MedicalInsurance
{
    public class InsuranceOutput<T>
    {
        public int infcode { get; set; }
        public string err_msg { get; set; }
        public string inf_refmsgid { get; set; }
        public string refmsg_time { get; set; }
        public string respond_time { get; set; }
        public string signtype { get; set; }
        public string cainfo { get; set; }
        public dynamic output { get; set; }

    }
}
