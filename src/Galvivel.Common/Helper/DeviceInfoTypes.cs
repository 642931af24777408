/*
 * Holds plain hardware and system description types: an OSVersion value matched against the
 * Windows product name, and a CPUInfo record whose properties mirror Win32_Processor fields and
 * whose ToString renders a one-line summary.
 */
namespace Galvivel.Common.Helper
{
    /// <summary>
    /// 操作系统版本（与注册表 ProductName 中的名称比对，空格换为下划线）
    /// </summary>
    public enum OSVersion
    {
        Windows_7,
        Windows_8,
        Windows_10,
        Windows_11,
        Windows_Server
    }

    /// <summary>
    /// CPU 信息（属性名与 Win32_Processor 一致）
    /// </summary>
    public class CPUInfo
    {
        public string Name { get; set; }

        public string Manufacturer { get; set; }

        public uint NumberOfCores { get; set; }

        public uint NumberOfLogicalProcessors { get; set; }

        /// <summary>
        /// 最大主频：MHz
        /// </summary>
        public uint MaxClockSpeed { get; set; }

        public override string ToString()
        {
            // The clock speed is printed as its raw MHz number with the unit appended, so 3600
            // becomes 3600MHz.
            return $"制造商：{Manufacturer}，型号：{Name}，核心：{NumberOfCores}，线程：{NumberOfLogicalProcessors}，主频：{MaxClockSpeed}MHz";
        }
    }
}
