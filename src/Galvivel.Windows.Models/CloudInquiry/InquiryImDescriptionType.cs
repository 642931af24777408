/*
 * Names two IM kinds with fixed values: custom push message 0, hang-up 1.
 */
namespace Galvivel.Windows.Models.CloudInquiry
{
    public enum InquiryImDescriptionType
    {
        IM_CUSTOM_PUSH_MESSAGE = 0,

        IM_CUSTOM_HANG_UP = 1
    }
}
