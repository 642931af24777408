/*
 * Derives a product id, a client id and the error-code prefix and log-source names from an
 * AppClientType, first folding variant values back to their base value with a modulo of 1000000.
 */
using System.Linq;

namespace Galvivel.Windows.BaseModel
{
    /// <summary>
    /// 产品信息：产品id、终端id与错误码前缀
    /// </summary>
    public static class ProductInfo
    {
        /// <summary>
        /// 变体（值+1000000）与原产品共用同一产品信息
        /// </summary>
        private static AppClientType BaseType(AppClientType clientType)
        {
            // Example: a variant value of 1000007 gives 1000007 % 1000000 = 7, the same base as
            // value 7; values below 1000000 pass through unchanged.
            return (AppClientType)((int)clientType % 1000000);
        }

        public static string GetProductId(AppClientType clientType)
        {
            return ((int)BaseType(clientType)).ToString();
        }

        public static string GetAppClientId(AppClientType clientType)
        {
            // Enum ToString gives the member name, while GetProductId gives the numeric value as
            // text.
            return BaseType(clientType).ToString();
        }

        public static AppCodeConfig GetAppCodeConfig(AppClientType clientType)
        {
            var name = BaseType(clientType).ToString();
            // Abbr keeps only the uppercase letters of the base enum name, so a name such as
            // AbcDef yields AD.
            return new AppCodeConfig
            {
                Abbr = new string(name.Where(char.IsUpper).ToArray()),
                SourceName = name
            };
        }
    }

    /// <summary>
    /// 产品编码配置
    /// </summary>
    public class AppCodeConfig
    {
        /// <summary>
        /// 错误码前缀
        /// </summary>
        public string Abbr { get; set; }

        /// <summary>
        /// 日志来源名称
        /// </summary>
        public string SourceName { get; set; }
    }
}
