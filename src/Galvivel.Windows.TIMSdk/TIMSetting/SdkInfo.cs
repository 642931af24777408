/*
 * Plain holder for the application id and key; nothing here validates them.
 */
namespace Galvivel.Windows.TIMSdk.TIMSetting
{
    public class SdkInfo
    {
        /// <summary>
        /// 应用id
        /// </summary>
        public uint sdkAppID { get; set; }

        /// <summary>
        /// 应用key
        /// </summary>
        public string appKey { get; set; }

        public SdkInfo() {
        }
    }
}
