/*
 * Thin wrappers over Newtonsoft's JsonConvert with default settings, so JsonProperty attributes
 * decide the key names.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Galvivel.Windows.TIMSdk.Util
{
    public static class JsonExtension
    {

        /// <summary>
        /// 任何对象转json字符串
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="t"></param>
        /// <returns></returns>
        public static string ToJsonString<T>(this T t)
        {
            return JsonConvert.SerializeObject(t);
        }



        /// <summary>
        /// The JSON text "null" yields default(T).
        /// </summary>
        public static T StringToObject<T>(this string value)
        {
            return JsonConvert.DeserializeObject<T>(value);
        }
        
    }
}
