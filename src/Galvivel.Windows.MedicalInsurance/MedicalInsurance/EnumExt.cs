/*
 * Maps enum members to string codes and descriptions declared with the nested
 * EnumDictionaryValueAttribute, and back again. Each lookup reflects over the public fields of the
 * enum type and reads the first such attribute on a field. From member to code, the field name is
 * matched against the value's ToString; from code to member or description, the attribute's Value
 * is matched. Members without the attribute are skipped, so they fall through to the empty or
 * default results rather than an error.
 */
using System;
using System.Linq;
using System.Reflection;

namespace Galvivel.Windows.MedicalInsurance.MedicalInsurance
{
    public static class EnumExt
    {
        /// <summary>
        /// Parses the attribute code as an integer: a member tagged with code "01" yields 1, while
        /// an untagged member yields an empty string, which int.Parse rejects with a
        /// FormatException.
        /// </summary>
        public static int GetIntValue(this Enum that)
        {
            return int.Parse(that.GetStringValue());
        }

        public static string GetStringValue(this Enum that)
        {
            var fields = that.GetType().GetFields();
            foreach (var field in fields)
            {
                if (field.IsDefined(typeof(EnumDictionaryValueAttribute), true))
                {
                    // ToString gives the member name only for a defined single value; an undefined
                    // number or a combination of flags prints differently, matches no field and
                    // falls through to the empty result.
                    if (field.Name == that.ToString())
                    {
                        var obj =
                            field.GetCustomAttributes(typeof(EnumDictionaryValueAttribute), true)
                                .FirstOrDefault() as
                            EnumDictionaryValueAttribute;
                        if (obj != null)
                        {
                            return obj.Value;
                        }
                    }
                }
            }

            return string.Empty;
        }
        public static string GetDescriptionValue(this Enum that)
        {
            var fields = that.GetType().GetFields();
            foreach (var field in fields)
            {
                if (field.IsDefined(typeof(EnumDictionaryValueAttribute), true))
                {
                    if (field.Name == that.ToString())
                    {
                        var obj =
                            field.GetCustomAttributes(typeof(EnumDictionaryValueAttribute), true)
                                .FirstOrDefault() as
                            EnumDictionaryValueAttribute;
                        if (obj != null)
                        {
                            return obj.Description;
                        }
                    }
                }
            }

            return "";
        }
        /// <summary>
        /// Only the type of that is used; its own value plays no part. The code is compared as an
        /// ordinal string, and if two members share a code the first one met wins.
        /// </summary>
        public static string GetDescriptionFromValue(this Enum that,string value)
        {
            var fields = that.GetType().GetFields();
            foreach (var field in fields)
            {
                if (field.IsDefined(typeof(EnumDictionaryValueAttribute), true))
                {
                    var obj =
                        field.GetCustomAttributes(typeof(EnumDictionaryValueAttribute), true)
                            .FirstOrDefault() as
                        EnumDictionaryValueAttribute;
                    if (obj != null && obj.Value == value)
                    {
                        return obj.Description;
                    }
                }
            }

            return "";
        }
        /// <summary>
        /// When no member carries the code, default(T) is returned, which for an enum is the zero
        /// value and cannot be told apart from a real member whose value is zero.
        /// </summary>
        public static T ConvertFromEnumCode<T>(string code)
        {
            var fields = typeof(T).GetFields();
            foreach (var field in fields)
            {
                if (field.IsDefined(typeof(EnumDictionaryValueAttribute), true))
                {
                    var obj =
                        field.GetCustomAttributes(typeof(EnumDictionaryValueAttribute), true)
                            .FirstOrDefault() as
                        EnumDictionaryValueAttribute;
                    if (obj != null && obj.Value == code)
                    {
                        return (T)Enum.Parse(typeof(T), field.Name);
                    }
                }
            }

            return default(T);
        }
        /// <summary>
        /// Enum.Parse takes a case-sensitive member name or a numeric string; a number that matches
        /// no member still converts, while an unknown name throws ArgumentException.
        /// </summary>
        public static T ConvertStringToEnum<T>(this string enumString)
        {
            return (T)Enum.Parse(typeof(T), enumString);
        }
        /// <summary>
        /// Formats a match as the description followed by the code in parentheses, so description
        /// "A" with code "01" becomes "A(01)"; an unmatched code is returned as given.
        /// </summary>
        public static string GetEnumDescriptionFromValue<T>(string enumCode)
        {
            var fields = typeof(T).GetFields();
            foreach (var field in fields)
            {
                if (field.IsDefined(typeof(EnumDictionaryValueAttribute), true))
                {
                    var obj =
                        field.GetCustomAttributes(typeof(EnumDictionaryValueAttribute), true)
                            .FirstOrDefault() as
                        EnumDictionaryValueAttribute;
                    if (obj != null && obj.Value == enumCode)
                    {
                        return obj.Description + "(" + obj.Value + ")";
                    }
                }
            }

            return enumCode;
        }
        public class EnumDictionaryValueAttribute : Attribute
        {
            public EnumDictionaryValueAttribute(string value, string description = "", bool isInt = false)
            {
                Value = value;
                IsInt = isInt;
                Description = description;
            }

            public string Value { get; set; }
            public string Description { get; set; }
            public bool IsInt { get; set; }
        }
    }
}
