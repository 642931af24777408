/*
 * Reads memory and logical-disk figures from WMI and packs them into small display objects whose
 * ToString output reports gigabytes. GetRAMInfo reads total bytes from Win32_ComputerSystem and
 * free memory from Win32_OperatingSystem through the two static properties, then derives used
 * memory and its percentage. GetDiskInfo copies each Win32_LogicalDisk property whose name matches
 * a DiskInfo property by reflection. A second pass then rewrites Size and FreeSpace from bytes to
 * gigabytes. Nothing is cached: each property read runs a fresh WMI query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Reflection;

namespace Galvivel.Windows.Common
{
    public class RamInfo
    {
        public double TotalPhysicalMemoryGBytes { get; set; }
        public double MemoryAvailableGBytes { get; set; }
        public double UsedMemoryGBytes { get; set; }
        /// <summary>
        /// Whole percent of physical memory in use. GetRAMInfo truncates this value rather than
        /// rounding it.
        /// </summary>
        public int UsedMemoryRatio { get; set; }

        public override string ToString()
        {
            return $"{UsedMemoryGBytes}/{TotalPhysicalMemoryGBytes}GB({UsedMemoryRatio}%)";
        }
    }
    /// <summary>
    /// Property names must match Win32_LogicalDisk property names exactly, because GetDiskInfo
    /// fills them by name through reflection. Size and FreeSpace hold bytes until GetDiskInfo's
    /// second pass rewrites them as gigabytes.
    /// </summary>
    public class DiskInfo
    {
        public string DeviceID { get; set; }

        public uint DriveType { get; set; }

        public string VolumeName { get; set; }

        public string Description { get; set; }

        public string FileSystem { get; set; }

        public double Size { get; set; }

        public double FreeSpace { get; set; }

        public override string ToString()
        {
            return $"{VolumeName}({DeviceID}), {FreeSpace}GB is available for {Size}GB in total, {FileSystem}, {Description}";
        }
    }

    public static class ComputerInfo
    {
        public static RamInfo GetRAMInfo()
        {
            var ramInfo = new RamInfo();
            long totalMemory = TotalPhysicalMemory;
            long memoryAvailable = MemoryAvailable;
            // Bytes per gigabyte, held as a double so the divisions below are floating point. For
            // example, 17179869184 / 1073741824 = 16.0.
            double gbRatio = 1024 * 1024 * 1024;
            ramInfo.TotalPhysicalMemoryGBytes = Math.Round(totalMemory / gbRatio, 1);
            ramInfo.MemoryAvailableGBytes = Math.Round(memoryAvailable / gbRatio, 1);
            ramInfo.UsedMemoryGBytes = Math.Round((totalMemory - memoryAvailable) / gbRatio, 1);
            // Computed from the raw byte counts, not the rounded GB values, and the int cast
            // truncates. For example, 12 GB used of 16 GB gives 75.
            ramInfo.UsedMemoryRatio = (int) ((totalMemory - memoryAvailable) * 100.0 / totalMemory);
            return ramInfo;

        }

        /// <summary>
        /// Bytes of physical memory as reported by Win32_ComputerSystem. If several instances
        /// exist, the last non-null value wins; if none report it, the result is 0.
        /// </summary>
        public static long TotalPhysicalMemory
        {
            get
            {
                long result = 0;
                ManagementClass mc = new ManagementClass("Win32_ComputerSystem");
                foreach (ManagementObject mo in mc.GetInstances())
                {
                    if (mo["TotalPhysicalMemory"] != null)
                        result = long.Parse(mo["TotalPhysicalMemory"].ToString());
                }
                return result;
            }
        }

        public static long MemoryAvailable
        {
            get
            {
                long result = 0;
                ManagementClass mc = new ManagementClass("Win32_OperatingSystem");
                foreach (ManagementObject moc in mc.GetInstances())
                {
                    // FreePhysicalMemory is reported in kilobytes, so it is multiplied by 1024 to
                    // give bytes that can be compared with TotalPhysicalMemory.
                    if (moc["FreePhysicalMemory"] != null)
                        result = 1024 * long.Parse(moc["FreePhysicalMemory"].ToString());
                }
                return result;
            }
        }

        public static List<DiskInfo> GetDiskInfo()
        {
            List<DiskInfo> disks = new List<DiskInfo>();
            try
            {
                ManagementClass mc = new ManagementClass("Win32_LogicalDisk");
                foreach (ManagementObject mo in mc.GetInstances().OfType<ManagementObject>())
                {
                    DiskInfo disk = new DiskInfo();
                    var disKType = disk.GetType();
                    List<PropertyInfo> TypePropertyInfos = disKType.GetProperties().ToList();
                    foreach (PropertyData item in mo.Properties)
                    {
                        // Only WMI properties with a same-named public DiskInfo property are
                        // copied. Other WMI properties are ignored, and DiskInfo properties
                        // without a WMI counterpart keep their defaults.
                        if (TypePropertyInfos.Exists(f => f.Name == item.Name))
                        {
                            var property = disKType.GetProperty(item.Name);
                            // A null WMI value is passed to SetValue as null, which leaves 0 in
                            // the double and uint properties. Other values are converted to the
                            // property's type, e.g. the unsigned Size into a double.
                            property.SetValue(disk, item.Value == null ? null : Convert.ChangeType(item.Value, property.PropertyType));
                        }
                    }
                    disks.Add(disk);
                }
                // Converts byte counts to gigabytes rounded to one decimal. For example,
                // 512110190592 bytes becomes 476.9.
                for (int i = 0; i < disks.Count; i++)
                {
                    disks[i].Size = Math.Round(disks[i].Size / 1024.0 / 1024.0 / 1024.0, 1);
                    disks[i].FreeSpace = Math.Round(disks[i].FreeSpace / 1024.0 / 1024.0 / 1024.0, 1);
                }
            }
            catch (Exception ex)
            {
                // Any failure is written to the console, and the disks collected so far are still
                // returned.
                Console.WriteLine(ex.Message);
            }
            return disks;
        }
    }
}
