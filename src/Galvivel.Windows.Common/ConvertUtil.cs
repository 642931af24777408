/*
 * Collects static conversion helpers: JSON serialization and deserialization through
 * Newtonsoft.Json, list-to-DataTable copying by reflection, character escaping, Unix-time and
 * yyyyMMdd date conversions, and UTF-8 byte wrapping of JSON. Most helpers stand alone.
 * SerializeToBinary reuses SerializeObject, so byte output carries the same date format.
 * SerializeObjectNullToEmpty relies on the nested contract resolver, whose value provider turns
 * null string values into empty strings while serializing. No helper keeps state between calls.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.IO;

namespace Galvivel.Windows.Common
{

    /// <summary>
    /// 转换工具类
    /// </summary>
    public static class ConvertUtil
    {

        /// <summary>
        /// Don't use default parameter to make sure every body users same datetime format
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public static string SerializeObject(this object o)
        {
            // Each DateTime is written with a 24-hour, year-first pattern. Other settings stay at
            // their defaults, so null members are written as JSON null.
            return JsonConvert.SerializeObject(o, new JsonSerializerSettings { DateFormatString = "yyyy-MM-dd HH:mm:ss" });
        }

        /// <summary>
        /// Convert a full class to json, writing null strings as empty strings
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public static string SerializeObjectNullToEmpty(object o)
        {
            var jsetting = new JsonSerializerSettings();
            // Null non-string members are omitted. Null string members are not, because the
            // resolver's provider only sees the per-property NullValueHandling, which is unset
            // unless an attribute sets it, so it returns an empty string. For example, Name=null
            // and a null int? Age serialize as {"Name":""}.
            jsetting.NullValueHandling = NullValueHandling.Ignore;
            jsetting.ContractResolver = new SubstituteNullWithEmptyStringContractResolver();
            return JsonConvert.SerializeObject(o, Formatting.None, jsetting);
        }

        public static T DeserializeJsonToObject<T>(this string json)
            where T : class
        {
            // A default JsonSerializer is used, so SerializeObject's date format plays no part
            // here. The as-cast yields null when the result is not a T, and a null json argument
            // makes StringReader throw.
            JsonSerializer serializer = new JsonSerializer();
            StringReader sr = new StringReader(json);
            object o = serializer.Deserialize(new JsonTextReader(sr), typeof(T));
            T t = o as T;
            return t;
        }

        public static List<T> DeserializeJsonToList<T>(string json)
            where T : class
        {
            JsonSerializer serializer = new JsonSerializer();
            StringReader sr = new StringReader(json);
            // Same pattern as DeserializeJsonToObject but for a JSON array. A JSON null literal
            // yields null rather than an empty list.
            object o = serializer.Deserialize(new JsonTextReader(sr), typeof(List<T>));
            List<T> list = o as List<T>;
            return list;
        }

        /// <summary>
        /// 反序列匿名类型
        /// </summary>
        public static T DeserializeAnonymousType<T>(string json, T anonymousTypeObject)
        {
            // The sample object only supplies the target type, which lets callers read JSON into
            // an anonymous type.
            return JsonConvert.DeserializeAnonymousType(json, anonymousTypeObject);
        }

        /// <summary>
        /// List转DataTable
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="collection"></param>
        /// <returns></returns>
        public static DataTable ListToDataTable<T>(IEnumerable<T> collection)
        {
            var props = typeof(T).GetProperties();
            var dt = new DataTable
            {
                TableName = typeof(T).Name
            };
            // Nullable property types are unwrapped to their underlying type for the column, so an
            // int? property becomes an int column.
            dt.Columns.AddRange((from p in props select new DataColumn(p.Name, Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType)).ToArray());
            // An array input is reused as-is. Any other sequence is materialized once so the loop
            // below does not enumerate the source repeatedly.
            var enumerable = (collection as T[]) ?? collection.ToArray();
            if (enumerable.Any())
            {
                for (int i = 0; i < enumerable.Count(); i++)
                {
                    ArrayList tempList = new ArrayList();
                    foreach (PropertyInfo pi in props)
                    {
                        // Values are read in GetProperties order, the same order used to create
                        // the columns, so each array slot lands in its matching column.
                        object obj = pi.GetValue(enumerable.ElementAt(i), null);
                        tempList.Add(obj);
                    }
                    object[] array = tempList.ToArray();
                    // Passing true calls AcceptChanges, so rows end up Unchanged rather than
                    // Added. With no primary key on the table, each call appends a new row.
                    dt.LoadDataRow(array, true);
                }
            }
            return dt;
        }

        #region 将字符串转化为HTML数字字符引用

        /// <summary>
        /// 将字符串中的每个字符转化为HTML数字字符引用（&amp;#十进制码;）
        /// </summary>
        /// <param name="strInputString">输入字符串</param>
        /// <returns></returns>
        public static string ConvertToHtmlString(string strInputString)
        {
            StringBuilder builder = new StringBuilder();
            string str = strInputString;
            // Each UTF-16 code unit is emitted separately, so 'A' becomes &#65; and a character
            // outside the basic plane becomes two references, one per surrogate.
            for (int i = 0; i < str.Length; i++)
            {
                char c = str[i];
                builder.Append("&#");
                builder.Append(((int)c).ToString());
                builder.Append(";");
            }
            return builder.ToString();
        }

        #endregion

        public static string ConvertHtmlCodeToString(string strInputString)
        {
            StringBuilder builder = new StringBuilder();
            Regex reg = new Regex("&#(?:.|\\n)*?;", RegexOptions.IgnoreCase);
            reg.Matches(strInputString);
            return builder.ToString();
        }

        /// <summary>
        /// 将字符串中的Unicode字符串（如\u5208）还原成相应文字
        /// </summary>
        /// <param name="strInputString"></param>
        /// <returns></returns>
        public static string ConvertUnicodeToString(string strInputString)
        {
            // 字符串中包含 "\uXXXX" 部分，转为相应文字
            Regex r = new Regex(@"\\u([0-9a-fA-F]{4})", RegexOptions.Compiled);
            return r.Replace(strInputString, m =>
            {
                var s = short.TryParse(m.Groups[1].Value, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out var c); //Unicode -> char
                return s ? ((char)c).ToString() ?? "" : m.Value;
            });
        }

        /// <summary>
        /// 将Unix时间戳转换为系统时间
        /// </summary>
        /// <param name="longDateTime"></param>
        /// <returns></returns>
        public static DateTime ConvertFromUnixTimestamp(string longDateTime, DateTimeKind dateTimeKind = DateTimeKind.Local)
        {
            // 字符串转换为长整形
            long lTime = long.Parse(longDateTime);
            // Whole seconds are added to the UTC epoch and the result is converted to local time.
            // Text that is not a valid long makes long.Parse throw.
            DateTime dtStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            return dtStart.AddSeconds(lTime).ToLocalTime();
        }


        /// <summary>
        /// 将给定时间转换为unix时间戳
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="time"></param>
        /// <returns></returns>
        public static T ConvertToUnixTimestamp<T>(DateTime time)
        {
            DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // Local times are converted to UTC first, while Utc and Unspecified values are treated
            // as already UTC. TotalSeconds is a double, so an integral T rounds rather than
            // truncates, using banker's rounding: 1.5 s gives 2, and 2.5 s also gives 2.
            return (T)Convert.ChangeType(((time.Kind == DateTimeKind.Local ? time.ToUniversalTime() : time) - dt).TotalSeconds, typeof(T));
        }


        /// <summary>
        /// 截取短日期（Y-M-D）
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static DateTime ConvertToShortDate<T>(T value)
        {
            try
            {
                // Drops the time by round-tripping through the current culture's short date
                // string, so a value at 14:30 comes back at midnight of the same day. If
                // conversion fails, the error is traced and the current date and time, time
                // included, is returned.
                DateTime dt = Convert.ToDateTime(value);
                return Convert.ToDateTime(dt.ToShortDateString());
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.Write(ex);
            }
            return DateTime.Now;
        }

        /// <summary>
        /// 将当前日期转换为整数（yyyyMMdd）
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static int ConvertDateToInteger(DateTime value)
        {
            // Eight digits in year, month, day order fit in an int, so sorting the integers also
            // sorts the dates.
            return Convert.ToInt32(value.ToString("yyyyMMdd"));
        }
        /// <summary>
        ///  将整数（yyyyMMdd）转换为当前日期
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static DateTime ConvertIntegerToDate<T>(T value)
        {
            // value.ToString() must be exactly eight digits in yyyyMMdd order; otherwise
            // ParseExact throws FormatException.
            return DateTime.ParseExact(value.ToString(), "yyyyMMdd", Thread.CurrentThread.CurrentCulture);
        }

        /// <summary>
        /// 短时间日期转为整数
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value"></param>
        /// <returns></returns>
        public static int ConvertDateToInteger<T>(T value)
        {
            // Convert.ToDateTime accepts DateTime values and strings in the current culture's
            // format. A null value becomes DateTime.MinValue, which gives 10101.
            return Convert.ToInt32(Convert.ToDateTime(value).ToString("yyyyMMdd"));
        }

        /// <summary>
        /// 序列化json为二进制
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static byte[] SerializeToBinary(object obj)
        {
            // Goes through SerializeObject so that byte payloads share its date format.
            string str = SerializeObject(obj);
            byte[] buff = Encoding.UTF8.GetBytes(str);
            return buff;
        }

        /// <summary>
        /// 反序列化二进制为json
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="buff"></param>
        /// <returns></returns>
        public static T DeserializeFromBinary<T>(byte[] buff)
        {
            // Decodes the bytes as UTF-8, matching SerializeToBinary, and then reads them with
            // default Json.NET settings.
            return JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(buff));
        }

        /// <summary>
        /// Wraps the value provider of each string property so that null reads become empty strings
        /// during serialization. Properties of other types keep the default provider.
        /// </summary>
        public sealed class SubstituteNullWithEmptyStringContractResolver : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var jsonProperty = base.CreateProperty(member, memberSerialization);

                if (jsonProperty.PropertyType == typeof(string))
                {
                    jsonProperty.ValueProvider = new NullToEmptyStringValueProvider(jsonProperty.ValueProvider, jsonProperty.NullValueHandling);
                }

                return jsonProperty;
            }

            private sealed class NullToEmptyStringValueProvider : IValueProvider
            {
                private readonly IValueProvider Provider;
                /// <summary>
                /// The per-property NullValueHandling taken from the JsonProperty. The
                /// serializer-wide setting is not visible at this point.
                /// </summary>
                private readonly NullValueHandling? NullHandling;

                public NullToEmptyStringValueProvider(IValueProvider provider, NullValueHandling? nullValueHandling)
                {
                    Provider = provider ?? throw new ArgumentNullException("provider");
                    NullHandling = nullValueHandling;
                }

                public object GetValue(object target)
                {
                    // Null is passed through only when the property itself is marked Ignore, so
                    // the serializer can still omit it; otherwise null becomes "". For a null
                    // value, the wrapped getter runs twice.
                    if (NullHandling.HasValue && NullHandling.Value == NullValueHandling.Ignore && Provider.GetValue(target) == null)
                    {
                        return null;
                    }
                    else
                    {
                        return Provider.GetValue(target) ?? (object)"";
                    }
                }

                public void SetValue(object target, object value)
                {
                    // Deserialization writes values through unchanged, so empty strings stay empty
                    // and nulls stay null.
                    Provider.SetValue(target, value);
                }
            }
        }
    }
}
