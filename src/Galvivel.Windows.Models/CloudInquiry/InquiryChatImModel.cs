/*
 * Message envelope pairing a type code, fixed by the constructor argument, with an InquiryModel
 * payload that stays null until assigned.
 */
namespace Galvivel.Windows.Models.CloudInquiry
{
    public class InquiryChatImModel
    {
        public InquiryChatImModel(string type)
        {
            typeCode = type;
        }
        public string typeCode { get; set; }
        /// <summary>
        /// 业务数据
        /// </summary>
        public InquiryModel data { get; set; }
    }
}
