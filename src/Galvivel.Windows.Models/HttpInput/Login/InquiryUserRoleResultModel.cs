/*
 * Holds the role type string returned by a user role check.
 */
using Galvivel.Windows.Models;

namespace Galvivel.Windows.Models.HttpInput.Login
{
    /// <summary>是否医生身份检测结果模型</summary>
    public class InquiryUserRoleResultModel
    {
        public string roleType { get; set; }
    }
}
