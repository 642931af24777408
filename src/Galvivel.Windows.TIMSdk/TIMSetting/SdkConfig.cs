/*
 * Carries the two folder paths handed to the SDK. JsonProperty maps them to snake_case keys, for
 * example sdk_config_log_file_path, whenever Newtonsoft serializes the object.
 */
using Newtonsoft.Json;

namespace Galvivel.Windows.TIMSdk.TIMSetting
{
    public class SdkConfig
    {

        /// <summary>
        /// config 配置持久化文件存放路径
        /// </summary>
        [JsonProperty("sdk_config_config_file_path")]
        public string kTIMSdkConfigConfigFilePath { get; set; }

        /// <summary>
        /// log 配置持久化文件存放路径
        /// </summary>
        [JsonProperty("sdk_config_log_file_path")]
        public string kTIMSdkConfigLogFilePath { get; set; }

        public SdkConfig()
        {

        }


    }

}
