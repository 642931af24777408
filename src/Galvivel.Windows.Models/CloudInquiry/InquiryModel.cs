using System;

namespace Galvivel.Windows.Models.CloudInquiry
{
    /// <summary>
    /// Business payload of an inquiry chat message; it carries patient identity fields, including
    /// the ID card number.
    /// </summary>
    public class InquiryModel
    {
        public InquiryModel()
        {
            // Both nested models are created up front, so callers can set doctor and patient
            // fields without null checks.
            this.doctorInfo = new InquiryDoctorModel();
            this.patientInfo = new InquiryPatientModel();
        }
        public string mainPath { get; set; }
        public string chatPath { get; set; }
        /// <summary>
        /// 方需要的会话id String
        /// </summary>
        public string pharmacyId { get; set; }
        /// <summary>
        /// 定制 2和3 是不同环境 string
        /// </summary>
        public string pharmacyName { get; set; }
        /// <summary>
        /// 当前人id和房间id一样
        /// </summary>
        public string userId { get; set; }
        /// <summary>
        /// 房间ID
        /// </summary>
        public string roomId { get; set; }
        /// <summary>
        /// 问诊记录id
        /// </summary>
        public string recordId { get; set; }
        /// <summary>
        /// 机构ID
        /// </summary>
        public string organizeId { get; set; }
        /// <summary>
        /// 小程序端对接web端提供的会话id【视频聊天使用】
        /// </summary>
        public string conversationId { get; set; }
        /// <summary>
        /// 通话类型 1:发起通话2.接受通话3通话中
        /// </summary>
        public string videoCallType { get; set; }
        /// <summary>
        /// 药师id
        /// </summary>
        public string pharmacistId { get; set; }
        /// <summary>
        /// 医生信息
        /// </summary>
        public InquiryDoctorModel doctorInfo { get; set; }
        /// <summary>
        /// 患者信息
        /// </summary>
        public InquiryPatientModel patientInfo  { get; set; }
    }

    /// <summary>
    /// Doctor details shown in the chat; every field is optional text.
    /// </summary>
    public class InquiryDoctorModel
    {
        /// <summary>
        /// 医生Id
        /// </summary>
        public string doctorId { get; set; }
        /// <summary>
        /// 医生头像
        /// </summary>
        public string imgHead { get; set; }
        /// <summary>
        /// 机构名称
        /// </summary>
        public string organizeName { get; set; }
        /// <summary>
        /// 医生姓名
        /// </summary>
        public string doctorName { get; set; }
    }

    /// <summary>
    /// Patient details; birthday and sex are plain strings with no format enforced here.
    /// </summary>
    public class InquiryPatientModel
    {
        /// <summary>
        /// 患者姓名
        /// </summary>
        public string patientName { get; set; }
        /// <summary>
        /// 患者性别
        /// </summary>
        public string sex { get; set; }
        /// <summary>
        /// 患者生日
        /// </summary>
        public string birthday { get; set; }
        /// <summary>
        /// 患者身份证
        /// </summary>
        public string idCard { get; set; }
    }
}
