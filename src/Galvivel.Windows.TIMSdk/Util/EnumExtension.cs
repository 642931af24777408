/*
 * Turns enum values into the text of their DescriptionAttribute, falling back to the member name
 * or the number.
 */
using System;
using System.ComponentModel;

namespace Galvivel.Windows.TIMSdk.Util
{
    public static class EnumExtension
    {
        /// <summary>
        /// For a value of a concrete enum type, overload resolution picks the generic overload
        /// below, because T binds exactly while this one needs a conversion to Enum. This one is
        /// chosen when the static type is Enum.
        /// </summary>
        public static string GetEnumDescription(this Enum enumValue)
        {
            string value = enumValue.ToString();
            System.Reflection.FieldInfo field = enumValue.GetType().GetField(value);
            object[] objs = field.GetCustomAttributes(typeof(DescriptionAttribute), false);    //获取描述属性
            if (objs.Length == 0)    //当描述属性没有时，直接返回名称
                return value;
            DescriptionAttribute descriptionAttribute = (DescriptionAttribute)objs[0];
            return descriptionAttribute.Description;
        }



        /// <summary>
        /// 获取枚举的描述
        /// </summary>
        public static string GetEnumDescription<T>(this T enumValue)
        {
            // ToString gives the member name for a defined value, but digits for an undefined one
            // and "A, B" for a combination of flags.
            string value = enumValue.ToString();
            System.Reflection.FieldInfo field = enumValue.GetType().GetField(value);
            // For those cases GetField finds no field of that name, so the ToString text is
            // returned; for example, 42 gives "42".
            if (field == null)    //未定义的值（如SDK的错误码）直接返回数值
                return value;
            object[] objs = field.GetCustomAttributes(typeof(DescriptionAttribute), false);    //获取描述属性
            if (objs.Length == 0)    //当描述属性没有时，直接返回名称
                return value;

            DescriptionAttribute descriptionAttribute = (DescriptionAttribute)objs[0];

            return descriptionAttribute.Description;
        }



        /// <summary>
        /// 根据一般数据获取枚举类型
        /// </summary>
        /// <typeparam name="T">枚举对象</typeparam>
        /// <param name="value">枚举VALUE</param>
        /// <returns></returns>
        public static string GetEnumDescription<T>(this int value)
        {
            // The int is turned into T through Enum.ToObject and then described by the generic
            // overload. If T is not an enum, the method returns a fixed message instead of
            // throwing.
            Type enumType = typeof(T);
            if (!enumType.IsEnum)
                return "T must be an enumerated type";
            return GetEnumDescription<T>((T)Enum.ToObject(enumType, value));
        }
    }
}
