/*
 * Defines the bridge message envelope in three shapes: untyped, typed data, and typed config plus
 * data. Each has a version that defaults to 2.0, a command and an sn. The generic forms create
 * args in their constructors, which also builds a default Config and Data, so a message parsed
 * from JSON that has no args key still has them.
 */
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.BaseModel.Interface;
using Galvivel.Windows.CefBrowser;
using Newtonsoft.Json;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocols
{
    public class BridgeProtocol
    {
        /// <summary>
        /// 桥接协议版本
        /// </summary>
        public string version { get; set; } = "2.0";
        public string command { get; set; }

        public string sn { get; set; }

        /// <summary>
        /// Data is typed as the empty BaseData here, so handlers such as those in PortalCommon
        /// parse the JSON again into BridgeProtocol&lt;T&gt; to read its fields.
        /// </summary>
        public BridgeProtocolArgs<BaseConfig,BaseData> args { get; set; }

    }
    public  class BridgeProtocol<T>
        where T : new()
    {
        /// <summary>
        /// 桥接协议版本
        /// </summary>
        public string version { get; set; } = "2.0";

        /// <summary>
        /// 初始化除理实列
        /// </summary>
        public BridgeProtocol()
        {
            // T needs a parameterless constructor because BridgeProtocolArgs creates a default T
            // here.
            args = new  BridgeProtocolArgs<BaseConfig,T>();
        }
        /// <summary>
        /// 命令
        /// </summary>
        public string command { get; set; }
        /// <summary>
        /// 协议唯一编号
        /// </summary>
        public string sn { get; set; }
        public BridgeProtocolArgs<BaseConfig,T> args { get; set; }

    }
    /// <summary>
    /// T1 is limited to BaseConfig subclasses such as AppProxyRequestConfigInput, which lets a
    /// message carry its own config fields like headers.
    /// </summary>
    public class BridgeProtocol<T1, T2> 
        where T1:BaseConfig,new()
        where T2 : new() 
    {
        /// <summary>
        /// 桥接协议版本
        /// </summary>
        public string version { get; set; } = "2.0";

        /// <summary>
        /// 初始化除理实列
        /// </summary>
        public BridgeProtocol()
        {
            args = new BridgeProtocolArgs<T1, T2>();
        }
        /// <summary>
        /// 命令
        /// </summary>
        public string command { get; set; }
        /// <summary>
        /// 协议唯一编号
        /// </summary>
        public string sn { get; set; }
        public BridgeProtocolArgs<T1, T2> args { get; set; }

    }
}
