namespace Galvivel.Windows.Models.CloudInquiry
{
    /// <summary>
    /// Uses PascalCase names, unlike the camelCase inquiry payload models; Status is free text.
    /// </summary>
    public class InquiryWaitingModel
    {
        /// <summary>
        /// 医生姓名
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// 机构名称
        /// </summary>
        public string Organization { get; set; }
        /// <summary>
        /// 头像
        /// </summary>
        public string HeadImage { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        public string Status { get; set; }
    }
}
