/*
 * Data holders for the signed-in user's organizations, the doctor's profile, temporary OSS
 * credentials and a speech-recognition token. LoginUserDoctorInfo adds no members to
 * CurrentLoginHumanInfoOutput, so it carries exactly that output's data.
 */
using Galvivel.Windows.Models.CloudConsultingRoom.Organize;
using System;

namespace Galvivel.Windows.BaseModel.Models
{
    /// <summary>
    /// 登录用户所属机构
    /// </summary>
    public class LoginUserOrganizeModel
    {
        public string caOrganizeId { get; set; }
        public string organizeId { get; set; }
        public string caOrganizeName { get; set; }
        public string shopName { get; set; }
        /// <summary>
        /// Flags the organization the user is currently signed in to; it defaults to false.
        /// </summary>
        public bool IsCurrentLoginOrganize { get; set; }
    }

    /// <summary>
    /// 登录医生信息（与接口返回的当前登录人信息同结构）
    /// </summary>
    public class LoginUserDoctorInfo : CurrentLoginHumanInfoOutput
    {
    }

    /// <summary>
    /// OSS 临时凭证
    /// </summary>
    public class StsTokenResultModel
    {
        public StsCredentialsModel credentials { get; set; }
    }

    public class StsCredentialsModel
    {
        public string accessKeyId { get; set; }
        public string accessKeySecret { get; set; }
        public string securityToken { get; set; }
    }

    /// <summary>
    /// 语音识别 token
    /// </summary>
    public class SpeechTokenModel
    {
        public DateTime signTime { get; set; }
        public string token { get; set; }
    }
}
