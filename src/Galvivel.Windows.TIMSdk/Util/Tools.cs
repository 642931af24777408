/*
 * Static helpers for loading JSON settings files, converting between UTF-8 and the Default
 * encoding, and making Unix timestamps.
 */
using System;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Galvivel.Windows.TIMSdk.Util
{
    public static class Tools
    {
        /// <summary>
        /// Any failure ends in default(T), which is null since T is a class: a missing or empty
        /// file, a read error, or a JSON error.
        /// </summary>
        public static T GetConfigSetting<T>(string jsonPath) where T : class
        {
            try
            {

                var jsonString = GetJsonString(jsonPath);
                if (!string.IsNullOrEmpty(jsonString))
                {
                    var result = JsonConvert.DeserializeObject<T>(jsonString);
                    return result;
                }
                else
                {
                    // A missing file prints two console messages, this one and the one from
                    // GetJsonString.
                    Console.Write("Tools.GetConfigSetting 地址:" + jsonPath + "不存在.....");
                    return default(T);
                }
            }
            catch (Exception ex)
            {
                Console.Write("GetSdkConfig:" + ex.Message);
                return default(T);
            }
        }



        /// <summary>
        /// 返回Json字符串
        /// </summary>
        /// <param name="jsonPath"></param>
        /// <returns></returns>
        private static string GetJsonString(string jsonPath)
        {
            string json;

            // A missing file gives an empty string rather than an exception, and GetConfigSetting
            // treats that as "no settings".
            if (File.Exists(jsonPath))
            {
                using (StreamReader file = new StreamReader(jsonPath))
                {
                    json = file.ReadToEnd();
                }
                return json;
            }
            else
            {
                Console.Write("Tools.GetJsonString 地址:" + jsonPath + "不存在.....");
                return "";
            }
        }



        /// <summary>
        /// string -> UTF8 byte[]
        /// </summary>
        /// <param name="strUnicode">string</param>
        /// <returns>byte[]</returns>
        public static byte[] DefaultStringToUtf8Byte(string strUnicode)
        {
            // Null maps to an empty array rather than throwing.
            if (strUnicode == null)
            {
                return new byte[0];
            }
            else
            {
                return Encoding.UTF8.GetBytes(strUnicode);
            }
        }


        public static string GetUTF8String(string str)
        {
            byte[] bytes = Encoding.Default.GetBytes(str);

            return Encoding.UTF8.GetString(bytes);
        }




        /// <summary>
        /// utf8 byte[] -> string 全部按照default编码
        /// </summary>
        /// <param name="byteUtf8">utf8 byte数组</param>
        /// <returns>string</returns>
        public static string Utf8ByteToDefaultString(byte[] byteUtf8)
        {
            // The buffer is read as NUL-terminated; for example, bytes 41 42 00 43 give dataSize 2
            // and the text "AB".
            int dataSize = byteUtf8.Length;
            for (int i = 0; i < byteUtf8.Length; i++)
            {
                if (byteUtf8[i] == 0)
                {
                    dataSize = i;
                    break;
                }
            }

            // Re-encodes from UTF-8 into Default-encoding bytes, then decodes with Default;
            // characters that Default cannot hold go through its fallback.
            byte[] defaultBytes = Encoding.Convert(Encoding.UTF8, Encoding.Default, byteUtf8, 0, dataSize);
            return Encoding.Default.GetString(defaultBytes, 0, defaultBytes.Length);
        }




        /// <summary>
        /// 从时间转换为时间戳（单位：毫秒，带毫秒精度）
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="time">时间</param>
        /// <returns>时间戳</returns>
        public static T ConvertToUnixMillisecondTimestamp<T>(DateTime time)
        {
            // Only Local times are shifted to UTC. Utc and Unspecified values are used as they
            // are, so an Unspecified time is treated as UTC.
            var utcTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // Convert.ChangeType rounds the double to the nearest value, with ties to even, for
            // integral T. Because current millisecond counts exceed the int range, T=int throws
            // OverflowException.
            return (T)Convert.ChangeType(((time.Kind == DateTimeKind.Local ? time.ToUniversalTime() : time) - utcTime).TotalMilliseconds, typeof(T));
        }




        /// <summary>
        /// 从时间转换为时间戳（单位：秒，不带毫秒精度）
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public static T ConvertToUnixTimestamp<T>(DateTime time)
        {
            var utcTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // For example, 1970-01-01 00:00:01.5 UTC gives 1.5 seconds, which becomes 2 when T is
            // long.
            return (T)Convert.ChangeType((time.Kind == DateTimeKind.Local ? time.ToUniversalTime() : time).Subtract(utcTime).TotalSeconds, typeof(T));
        }






    }
}
