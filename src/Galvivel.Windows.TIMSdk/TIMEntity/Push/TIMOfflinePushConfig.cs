/*
 * Describes how a message is presented when pushed to an offline device: push text, a pass-through
 * ext string, a control flag, and separate sub-objects for iOS and Android, nested in
 * Message.Message_Offline_Push_Config. The sub-objects are optional references, and when left null
 * they serialize as null under default settings.
 */
using Galvivel.Windows.TIMSdk.TIMEnum;
using Newtonsoft.Json;
using Galvivel.Windows.TIMSdk.Util;
using Newtonsoft.Json.Linq;
using Galvivel.Windows.TIMSdk.TIMEntity.Message.Elem;
namespace  Galvivel.Windows.TIMSdk.TIMEntity.Push
{
    /// <summary>
    /// Unlike the iOS class, these properties carry no JsonProperty, so the JSON keys are the
    /// property names themselves; they match the snake_case style only through their spelling, and
    /// renaming one changes its key.
    /// </summary>
    public class AndroidOfflinePushConfig
    {
        /// <summary>
        /// 推送标题,一般为发送端的昵称
        /// </summary>
        public string android_offline_push_config_title { get; set; }

        /// <summary>
        /// Sound, notify mode and channel ID are free strings, and no value assigned to them is
        /// checked here.
        /// </summary>
        public string android_offline_push_config_sound { get; set; }

        public string android_offline_push_config_notify_mode { get; set; }

        public string android_offline_push_config_oppo_channel_id { get; set; }
    }

    /// <summary>
    /// Ignore_Badge is a string, not a bool, so whatever text is assigned is sent unchanged.
    /// </summary>
    public class IOSOfflinePushConfig
    {
        /// <summary>
        /// 推送标题,一般为发送端的昵称
        /// </summary>
        [JsonProperty(PropertyName = "ios_offline_push_config_title")]
        public string Ios_Offline_Push_Config_Title { get; set; }

        /// <summary>
        /// 推送提示音自定义设置
        /// </summary>
        [JsonProperty(PropertyName = "ios_offline_push_config_sound")]
        public string Ios_Offline_Push_Config_Sound { get; set; }
        /// <summary>
        /// 推送消息是否附带未读计数
        /// </summary>
        [JsonProperty(PropertyName = "ios_offline_push_config_ignore_badge")]
        public string Ios_Offline_Push_Config_Ignore_Badge { get; set; }
    }


    /// <summary>
    /// 消息离线推送配置
    /// </summary>
    public class OfflinePushConfig
    {
        //有关ios的一些处理方式参考：http://docs.open.qq.com/im/intergration/ios.html#%E9%87%8D%E5%86%99%E6%8E%A8%E9%80%81%E6%88%90%E5%8A%9F%E4%B8%8E%E6%89%93%E5%BC%80%E6%8E%A8%E9%80%81%E6%B6%88%E6%81%AF%E5%9B%9E%E8%B0%83%E4%BA%8B%E4%BB%B6

        /// <summary>
        /// 推送内容
        /// </summary>
        [JsonProperty(PropertyName = "offline_push_config_desc")]
        public string Offline_Push_Config_Desc { get; set; }

        /// <summary>
        /// 推送ext字段（会透传给手机厂商的离线推送SDK）一般作为跳转目的地
        /// </summary>
        [JsonProperty(PropertyName = "offline_push_config_ext")]
        public string Offline_Push_Config_Ext { get; set; }

        /// <summary>
        /// 推送控制选项
        /// </summary>
        [JsonProperty(PropertyName = "offline_push_config_flag")]
        public TIMOfflinePushFlag Offline_Push_Config_Flag { get; set; }

        /// <summary>
        /// Apple 推送服务的相关配置选项
        /// </summary>
        [JsonProperty(PropertyName = "offline_push_config_ios_config")]
        public IOSOfflinePushConfig Offline_Push_Config_Ios_Config { get; set; }

        /// <summary>
        /// Android平台的离线推送相关配置选项，来电场景会使用此配置
        /// </summary>
        [JsonProperty(PropertyName = "offline_push_config_android_config")]
        public AndroidOfflinePushConfig Offline_Push_Config_Android_Config { get; set; }

    }






}
