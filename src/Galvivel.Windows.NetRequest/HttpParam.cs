/*
 * Defines the request envelope posted to the API. It carries a sid and a millisecond timestamp,
 * and in its generic form also the demand payload, client IP, terminal id and encryption type. The
 * generic constructor copies a non-collection payload into a dynamic object and adds product id
 * fields taken from configuration.
 */
using System;
using System.Dynamic;
using System.Collections;
using Galvivel.Windows.Common;
using Newtonsoft.Json;
using Galvivel.Windows.BaseModel;
using System.Collections.Generic;

namespace Galvivel.Windows.NetRequest
{
    /// <summary>
    /// http通用参数
    /// </summary>
    public class HttpParam
    {
        public HttpParam()
        {
            // The "n" format writes the GUID as 32 hex digits with no hyphens, so the Sid is "pc"
            // followed by 32 digits.
            Sid = string.Format("pc{0:n}", Guid.NewGuid());
            Timestamp = DateTimeOffset.Now.ToUnixTimeMilliseconds();
        }
        /// <summary>
        /// 会话流水
        /// </summary>
        [JsonProperty("sid")]
        public string Sid { get; set; }

        /// <summary>
        /// 时间戳
        /// </summary>
        [JsonProperty("timestamp")]
        public long Timestamp { get; set; }
    }


    /// <summary>
    /// api请求通用参数
    /// </summary>
    public class HttpParam<T> : HttpParam
    {
        /// <param name="data"></param>
        public HttpParam(T data)
        {
            // Replaces the sid and timestamp that the base constructor already set, using
            // LidGenerator.UUID instead of a GUID.
            Sid ="pc"+LidGenerator.UUID();
            Timestamp = DateTimeOffset.Now.ToUnixTimeMilliseconds();
            // data must not be null, because GetType() is called on it. Collections, strings
            // included, are sent as they are. Any other object has its public properties copied
            // into an ExpandoObject.
            if (!typeof(IEnumerable).IsAssignableFrom(data.GetType()))
            {
                dynamic dataObjet = new ExpandoObject();
                var dataDictionary = (IDictionary<String, Object>)dataObjet;

                foreach (var p in data.GetType().GetProperties())
                {
                    dataDictionary.Add(p.Name, p.GetValue(data, null));
                }
                //新增manageProductId字段，网关根据申请id区分统计项目
                if (data.GetType().GetProperty("manageProductId") == null)
                {
                    dataObjet.manageProductId = ProductInfo.GetProductId(AppBaseConfig.Instance.ClientType);

                }
                //新增productId字段 参考需求文档-文件上传下载接口的productId参数
                if(data.GetType().GetProperty("productId") == null)
                {
                    // productId copies manageProductId, which comes either from the model or from
                    // the line above. For example, a model with manageProductId 7 and no productId
                    // sends both as 7.
                    dataObjet.productId = dataObjet.manageProductId;
                }
                Data = dataObjet;
            }
            else
            {
                Data = data;
            }
            IP = AppBaseConfig.Instance.DeviceInfo?.IP;
            TerminalId = AppBaseConfig.Instance?.AppId;
        }

        /// <summary>
        /// Keeps the sid and timestamp from the base constructor and leaves Data null for the
        /// caller to fill.
        /// </summary>
        public HttpParam()
        {
            IP = AppBaseConfig.Instance.DeviceInfo?.IP;
            TerminalId = AppBaseConfig.Instance?.AppId;
        }

        [JsonProperty("demand")]
        public object Data { get; set; }

        /// <summary>
        /// IP
        /// </summary>
        [JsonProperty("ip")]
        public string IP { get; set; }

        /// <summary>
        /// 数据加密方式 0:不加密  1:RSA加密  2:aes加密
        /// </summary>
        [JsonProperty("secretType")]
        public int SecretType { get; set; }

        /// <summary>
        /// 终端标识
        /// </summary>
        [JsonProperty("terminalId")]
        public string TerminalId { get; set; }
    }
}
