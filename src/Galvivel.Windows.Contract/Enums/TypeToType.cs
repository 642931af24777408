/*
 * Defines conversion kinds, most named as a source type and a target type.
 */
namespace Galvivel.Windows.Contract.Enums
{
    public enum TypeToType
    {
        /// <summary>
        /// Values are implicit, numbered from zero in declaration order: StringToInt is 0,
        /// StringToDateTime 7.
        /// </summary>
        StringToInt, StringToDouble, StringToFloat, StringToVisibility, StringToBool, StringToBrush, StringToPersonIcon,
        StringToDateTime,
        IntToString, IntToDouble, IntToFloat, IntToVisibility, IntToBool, IntToSexEnum, IntToSexEnumWihoutDefault,
        DoubleToString, DoubleToInt, DoubleToFloat, DoubleToVisibility, DoubleToBool,
        FloatToString, FloatToInt, FloatToDouble, FloatToVisibility, FloatToBool, FloatToRange, FloatToRangeRetainDouble,
        VisibilityToString, VisibilityToInt, VisibilityToDouble, VisibilityToFloat, VisibilityToBool,
        BoolToString, BoolToInt, BoolToDouble, BoolToFloat, BoolToVisibility,
        EnumToDescription, EnumToInt,
        ReturnToSpace,
        /// <summary>
        /// This is 40; inserting members above would shift every later value.
        /// </summary>
        BoolToVisibilityReverse,
        IntToVisibilityReverse,
    }
}
