/*
 * Input that holds the voice status as the integer open.
 */
namespace Galvivel.Windows.AppBusiness.Communication.Inputs.Common
{
    public class NoticeVoiceStatusInput
    {
        /// <summary>
        /// 状态
        /// </summary>
        public int open { get; set; }
    }
}
