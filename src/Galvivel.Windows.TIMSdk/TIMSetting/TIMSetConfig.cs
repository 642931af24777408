using Galvivel.Windows.TIMSdk.TIMEnum;

namespace Galvivel.Windows.TIMSdk.TIMSetting
{
    /// <summary>
    /// There are no JsonProperty attributes, so Json.NET uses the property names as keys, and
    /// renaming one changes the JSON. Defaults are false for the bools, null for the objects and
    /// strings, and the enum's zero value for both log levels.
    /// </summary>
    public class TIMSetConfig
    {
        /// <summary>
        /// sdk日志级别
        /// </summary>
        public TIMLogLevel kTIMSetConfigLogLevel { get; set; }
        

        /// <summary>
        /// log回调日志等级（控制日志回调的log级别）
        /// </summary>
        public TIMLogLevel kTIMSetConfigCackBackLogLevel { get; set; }




        /// <summary>
        /// 是否输出控制台log
        /// </summary>
        public bool kTIMSetConfigIsLogOutputConsole { get; set; }



        /// <summary>
        /// 用户拓展信息
        /// </summary>
        public object kTIMSetConfigUserConfig { get; set; }



        /// <summary>
        /// 用户设置的全局JSON（JSON字符串）
        /// </summary>
        public string kTIMSetConfigUserDefineData { get; set; }



        /// <summary>
        /// 代理配置内容
        /// 此JSON的定义参考 http_proxy_config_param_json_str
        /// </summary>
        public object kTIMSetConfigHttpProxyInfo { get; set; }



        /// <summary>
        /// socks5 代理配置内容
        /// 此JSON的定义参考 TIMSocks5ProxyInfo
        /// </summary>
        public object kTIMSetConfigSocks5ProxyInfo { get; set; }


        /// <summary>
        /// 是否禁止SDK 写持久化存储（DB、Config 等）
        /// 设为 true 后：
        /// 1. 不再创建和使用 SQLite 数据库型的消息存储
        /// 2. 不再创建和写入 config.ini 配置文件
        /// 3. log 日志还是存储到本地，不影响，后续更新会实现到 内存log 
        /// </summary>
        public bool kTIMUserConfigIsDisableStorage { get; set; }

        public TIMSetConfig() { 
        
        }
    }
}
