/*
 * Input that holds a single status string.
 */
namespace Galvivel.Windows.AppBusiness.Communication.Inputs.Common
{
    public class PlayChargingVoiceInput
    {
        /// <summary>
        /// 状态
        /// </summary>
        public string status { get; set; }
    }
}
