/*
 * Maps objects through a Newtonsoft JSON round trip, so properties match by their serialized names
 * and unmatched ones stay at their defaults. It also holds small string-parsing helpers.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace Galvivel.Windows.Common.Helper
{
    /// <summary>
    /// 对象映射与序列化扩展（按同名属性映射）
    /// </summary>
    public static class ExtendHelper
    {
        public static TDestination MapTo<TSource, TDestination>(this TSource source)
        {
            // A null source returns default(TDestination) without serializing.
            return source == null ? default(TDestination) : JsonConvert.DeserializeObject<TDestination>(JsonConvert.SerializeObject(source));
        }

        public static TDestination MapTo<TDestination>(this object source)
        {
            return MapTo<object, TDestination>(source);
        }

        public static List<TDestination> MapToList<TSource, TDestination>(this IEnumerable<TSource> source)
        {
            // A null sequence returns null rather than an empty list.
            return source?.Select(MapTo<TSource, TDestination>).ToList();
        }

        public static string ToJson(this object obj)
        {
            return ConvertUtil.SerializeObject(obj);
        }

        public static bool ToBoolean(string value, bool defaultValue)
        {
            // "true" and "False" parse normally. Otherwise "1" gives true, "0" gives false, and
            // any other value, including null, gives defaultValue.
            return bool.TryParse(value, out var result) ? result : value == "1" || (value != "0" && defaultValue);
        }

        public static int ToInt32(this string value, int defaultValue)
        {
            // Null or non-numeric text returns defaultValue.
            return int.TryParse(value, out var result) ? result : defaultValue;
        }
    }
}
