/*
 * UTF-8 re-encoding helpers for strings.
 */
using System;
using System.Text;

namespace Galvivel.Windows.TIMSdk.Util
{
    public static class StringExtension
    {
        public static string GetUTF8String(this string str) {
            // Encodes with the platform's Default encoding, then decodes those bytes as UTF-8, so
            // the result depends on what Default is.
            byte[] bytes = Encoding.Default.GetBytes(str);
            return Encoding.UTF8.GetString(bytes);
        }

        public static string ToUTF8String(this string unicodeString)
        {
            // A round trip through UTF-8; well-formed text comes back unchanged, and lone
            // surrogates become U+FFFD because this encoder replaces rather than throws.
            UTF8Encoding utf8 = new UTF8Encoding();
            Byte[] encodedBytes = utf8.GetBytes(unicodeString);
            return utf8.GetString(encodedBytes);
        }

        public static byte[] ToUTF8Bytes(this string unicodeString)
        {
            UTF8Encoding utf8 = new UTF8Encoding();
            // GetBytes emits no byte-order mark.
            return utf8.GetBytes(unicodeString);
        }

    }
}
