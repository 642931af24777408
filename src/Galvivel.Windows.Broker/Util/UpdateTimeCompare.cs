/*
 * Orders update_time strings by their parsed DateTime rather than by text. Null, empty or
 * unparsable values all become DateTime.MinValue, so they sort first and compare equal to each
 * other.
 */
using System;
using System.Collections.Generic;

namespace Galvivel.Windows.Broker.Util
{
    /// <summary>
    /// 按时间比较 update_time 文本（含毫秒），空值或无法解析的最小
    /// </summary>
    public class UpdateTimeCompare : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            return ToTime(x).CompareTo(ToTime(y));
        }

        private static DateTime ToTime(string value)
        {
            return DateTime.TryParse(value, out var time) ? time : DateTime.MinValue;
        }
    }
}
