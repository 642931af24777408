/*
 * Names three parts of the day, numbered from 1, each with Description attribute text; 0 matches
 * no member.
 */
using System.ComponentModel;

namespace Galvivel.Windows.Contract.Enums
{
    public enum DayRange
    {
        [Description("上午")]
        Forenoon = 1,
        [Description("下午")]
        Afternoon = 2,
        [Description("晚上")]
        Night = 3


    }
}
