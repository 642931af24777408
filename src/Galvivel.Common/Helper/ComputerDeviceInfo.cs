/*
 * Gathers hardware and operating-system details on Windows, mostly through WMI queries, and
 * flattens them into the string fields of LocalDeviceInfoModel. GetDeviceInfo calls each collector
 * in turn and stores its text form. Most collectors catch their own exceptions and return
 * defaults, so one failing query usually leaves only its own field empty. Several collectors copy
 * WMI properties into model objects by reflection, matching property names exactly, and then
 * rescale byte counts to gigabytes. MonitorHelper wraps user32, gdi32, shcore and ntdll calls for
 * screen resolution, physical size and DPI scaling, and falls back to older APIs or fixed values
 * when a call fails.
 */
using Galvivel.Windows.Common;
using System;
using System.Collections.Generic;
using System.Device.Location;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace Galvivel.Common.Helper
{
    /// <summary>
    /// Holds only static collectors, and each call runs fresh WMI queries; apart from
    /// OSProductName, nothing is cached between calls.
    /// </summary>
    public class ComputerDeviceInfo
    {

        /// <summary>
        /// 获取设备信息 Ram Cpu 硬盘 操作系统等信息
        /// </summary>
        /// <returns></returns>
        public static LocalDeviceInfoModel GetDeviceInfo()
        {
            // The model is created before the try so that, if a collector throws, the fields
            // already filled are still returned and the remaining ones stay null.
            LocalDeviceInfoModel localDeviceInfoModel = new LocalDeviceInfoModel();
            try
            {
                // The order affects partial results: GetGPUInfo2 has no catch of its own, so an
                // exception there skips system, manufacturer and productModel.
                localDeviceInfoModel.macAddress = GetMacAddress();
                localDeviceInfoModel.cpu = GetCPUInfo().ToString();
                localDeviceInfoModel.disk = GetDiskInfo().ToString();
                localDeviceInfoModel.memory = GetMemoryInfo().ToString();
                localDeviceInfoModel.screen = GetGPUInfo().ToString();
                localDeviceInfoModel.system = GetSystemInfo().ToString();
                localDeviceInfoModel.manufacturer = GetManufacturer();
                localDeviceInfoModel.productModel = GetModel();
                return localDeviceInfoModel;
            }
            catch (Exception)
            {
                return localDeviceInfoModel;
            }
        }
        #region === OS ===
        public static SystemInfo GetSystemInfo()
        {
            SystemInfo system = new SystemInfo();
            try
            {
                // Spaces become underscores so that multi-word enum names can be found as
                // substrings, e.g. a product name "Windows 10 Pro" becomes "Windows_10_Pro".
                string ProductName = OSProductName.Trim().Replace(" ", "_");
                var column = Enum.GetNames(typeof(OSVersion)).ToList();

                // Every enum name contained in the product name is applied, so when several match,
                // the last one in declaration order wins. WindowsVersion is the product name with
                // that match removed and underscores turned back into spaces.
                for (int i = 0; i < column.Count; i++)
                {
                    var item = column[i];
                    if (ProductName.Contains(item))
                    {
                        system.OSVersion = (OSVersion)Enum.Parse(typeof(OSVersion), item);
                        system.WindowsVersion = ProductName.Replace(item, "").Replace("_", " ");
                    }
                }
                // Only the first Win32_OperatingSystem instance is read; its Caption is what
                // SystemInfo.ToString prefers over the registry-derived parts.
                ManagementObjectSearcher mos = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem");
                foreach (ManagementObject mo in mos.Get())
                {
                    system.WindowsVersionNo = Convert.ToString(mo.GetPropertyValue("Caption"));
                    break;
                }
            }
            catch (Exception)
            {
            }
            return system;

        }
        /// <summary>
        /// Read once when the type is initialised and then kept for the life of the process; if the
        /// ProductName value is missing, the supplied empty default is returned.
        /// </summary>
        public static string OSProductName { get; } = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "ProductName", "");
        #endregion

        #region === CPU ===
        public static CPUInfo GetCPUInfo()
        {
            CPUInfo info = new CPUInfo();
            try
            {
                // Reflection copies every Win32_Processor property whose name exactly matches a
                // public CPUInfo property; with several processor instances, later instances
                // overwrite earlier values.
                Type type = info.GetType();
                List<PropertyInfo> propertys = type.GetProperties().ToList();
                foreach (var mo in new ManagementClass("Win32_Processor").GetInstances())
                {
                    foreach (var item in mo.Properties)
                    {
                        if (propertys.Exists(f => f.Name == item.Name))
                        {
                            type.GetProperty(item.Name).SetValue(info, item.Value);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return info;
        }
        #endregion

        #region === RAM ===
        /// <summary>
        /// 获取RAM 基础信息GB 
        /// </summary>
        /// <returns></returns>
        public static string GetMemoryInfo()
        {
            List<RAMInfo> list = new List<RAMInfo>();
            try
            {
                // Builds one RAMInfo per installed memory module, using the same name-matching
                // reflection copy as GetCPUInfo.
                ManagementObjectSearcher myPhysicalMemory = new ManagementObjectSearcher("SELECT * FROM Win32_PhysicalMemory");
                foreach (ManagementObject share in myPhysicalMemory.Get())
                {
                    RAMInfo info = new RAMInfo();
                    Type type = info.GetType();
                    List<PropertyInfo> propertys = type.GetProperties().ToList();
                    foreach (var item in share.Properties)
                    {
                        if (propertys.Exists(f => f.Name == item.Name))
                        {
                            type.GetProperty(item.Name).SetValue(info, item.Value);
                        }
                    }
                    list.Add(info);

                }
                // Capacity arrives in bytes and is converted to gigabytes with one decimal, e.g.
                // 8589934592 / 1024 / 1024 / 1024 = 8.0.
                for (int i = 0; i < list.Count; i++)
                {
                    list[i].Capacity = Math.Round((list[i].Capacity / 1024 / 1024 / 1024), 1);
                }
            }
            catch (Exception)
            {
            }
            // Joins the modules with single spaces through RAMInfo.ToString; with no modules the
            // result is an empty string, and after an exception only the modules read so far are
            // included.
            return string.Join(" ", list);
        }
        /// <summary>
        /// 获取RAM C#使用信息
        /// </summary>
        /// <returns></returns>
        public static RAMInfo GetRAMInfo()
        {
            RAMInfo ram = new RAMInfo();
            try
            {
                // Both figures are in bytes, so they can be subtracted directly: the total comes
                // from Win32_ComputerSystem and the free amount is scaled up from kilobytes.
                long size = TotalPhysicalMemory;
                long avbt = MemoryAvailable;
                // The value is 1024^3 held as a double, so the divisions below keep their
                // fractions before rounding to one decimal.
                double bit = 1024 * 1024 * 1024;

                ram.TotalPhysicalMemoryGBytes = Math.Round(size / bit, 1);
                ram.MemoryAvailableGBytes = Math.Round(avbt / bit, 1);
                ram.UsedMemoryGBytes = Math.Round((size - avbt) / bit, 1);
                // The used share is a whole percentage truncated by the cast: 16 GB total with 6
                // GB free gives 10 * 100 / 16 = 62.5, stored as 62.
                ram.UsedMemoryRatio = (int)((size - avbt) * 100d / size);
            }
            catch (Exception)
            {
            }
            return ram;
        }

        /// <summary>
        /// 获取 RAM 容量大小（以字节为单位）
        /// </summary>
        public static long TotalPhysicalMemory
        {
            // Has no try block, so WMI or parse failures reach the caller, where GetRAMInfo
            // catches them. If several instances report a value the last one wins, and 0 is
            // returned when none does.
            get
            {
                long mem_size = 0;
                ManagementClass mc = new ManagementClass("Win32_ComputerSystem");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    if (mo["TotalPhysicalMemory"] != null)
                    {
                        mem_size = long.Parse(mo["TotalPhysicalMemory"].ToString());
                    }
                }
                return mem_size;
            }
        }

        /// <summary>
        /// 获取可用 RAM 空间（以字节为单位）
        /// </summary>
        public static long MemoryAvailable
        {
            get
            {
                long mem_kb = 0;
                ManagementClass mos = new ManagementClass("Win32_OperatingSystem");
                ManagementObjectCollection moc = mos.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    if (mo["FreePhysicalMemory"] != null)
                    {
                        // FreePhysicalMemory is reported in kilobytes; multiplying by 1024 gives
                        // bytes to match TotalPhysicalMemory.
                        mem_kb = 1024 * long.Parse(mo["FreePhysicalMemory"].ToString());
                    }
                }
                return mem_kb;
            }
        }
        #endregion

        #region === GPU ===
        public static GPUInfo GetGPUInfo()
        {
            // CurrentResolution comes from the screen device context, while MaxScreenResolution is
            // filled from the video controllers' current horizontal and vertical resolution.
            return new GPUInfo()
            {
                CurrentResolution = MonitorHelper.GetResolution(),
                MaxScreenResolution = GetGPUInfo2()
            };
        }
        /// <summary>
        /// Takes the largest horizontal value and the largest vertical value separately across all
        /// listed controller resolutions, so width and height may come from different modes;
        /// returns 0x0 when the query yields nothing.
        /// </summary>
        private static Size GetMaximumScreenSizePrimary()
        {
            ManagementScope oMs = new ManagementScope();
            ObjectQuery oQuery = new ObjectQuery(@"SELECT * FROM CIM_VideoControllerResolution");
            uint horizontal = 0;
            uint vertical = 0;
            using (ManagementObjectSearcher oSearcher = new ManagementObjectSearcher(oMs, oQuery))
            {
                foreach (ManagementObject oResult in oSearcher.Get())
                {
                    if ((uint)oResult["HorizontalResolution"] > horizontal)
                        horizontal = (uint)oResult["HorizontalResolution"];
                    if ((uint)oResult["VerticalResolution"] > vertical)
                        vertical = (uint)oResult["VerticalResolution"];
                }
            }
            return new Size((int)horizontal, (int)vertical);
        }
        public static Size GetGPUInfo2()
        {
            StringBuilder infos = new StringBuilder();
            // Has no try block, so a failed query or parse propagates through GetGPUInfo to its
            // caller.
            ManagementObjectCollection dis = new ManagementObjectSearcher("select * from Win32_VideoController").Get();
            int horizontal = 0;
            int vertical = 0;
            // Each controller that reports a value overwrites the previous one, so with several
            // adapters the last one listed wins; a dimension stays 0 if no controller reports it.
            foreach (var item in dis)
            {
                foreach (var property in item.Properties)
                {
                    if (property.Name == "CurrentHorizontalResolution" && property.Value != null)
                    {
                        horizontal = int.Parse(property.Value.ToString()); ;
                    }
                    if (property.Name == "CurrentVerticalResolution" && property.Value != null)
                    {
                        vertical = int.Parse(property.Value.ToString()); ;
                    }
                }
            }

            return new Size(horizontal, vertical);
        }
        #endregion

        #region === DISK ===
        /// <summary>
        /// 永久硬盘
        /// </summary>
        /// <returns></returns>
        public static string GetDiskInfo()
        {
            List<DiskInfo> list = new List<DiskInfo>();
            try
            {
                ManagementObjectSearcher disks1 = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive");
                var sss = disks1.Get();
                // Each Win32_DiskDrive instance becomes a DiskInfo through the same name-matching
                // reflection copy used for processors and memory modules.
                foreach (var share in new ManagementClass("Win32_DiskDrive").GetInstances())
                {
                    DiskInfo info = new DiskInfo();
                    Type type = info.GetType();
                    List<PropertyInfo> propertys = type.GetProperties().ToList();
                    foreach (var item in share.Properties)
                    {
                        if (propertys.Exists(f => f.Name == item.Name))
                        {
                            type.GetProperty(item.Name).SetValue(info, item.Value);
                        }
                    }
                    list.Add(info);

                }
                for (int i = 0; i < list.Count; i++)
                {
                    // Size is rescaled from bytes to gigabytes with one decimal, e.g. 512110190592
                    // bytes gives 476.9.
                    list[i].Size = Math.Round((list[i].Size / 1024 / 1024 / 1024), 1);
                }
            }
            catch (Exception)
            {
            }
            return string.Join(" ", list);
        }
        /// <summary>
        /// 可用硬盘大小 存储照片视频等 MB
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <returns></returns>
        public static double GetDiskSpace(string path)
        {
            double freespace = 0;
            try
            {
                // Only the root of the path is used, so any file or folder reports the free space
                // of its drive. A null, empty or relative path leads to an exception in Path or
                // DriveInfo, and 0 is returned.
                DriveInfo driveInfo = new DriveInfo(Path.GetPathRoot(path));
                if (driveInfo.IsReady)
                {
                    // Converts bytes to megabytes, since 1048576 = 1024 * 1024; e.g. 5368709120
                    // free bytes gives 5120.0. A drive that is not ready leaves the result at 0.
                    freespace = driveInfo.AvailableFreeSpace / 1048576.0;
                }
            }
            catch (Exception)
            {
            }
            return freespace;
        }
        #endregion
        /// <summary>
        /// Returns the MAC of the first IP-enabled adapter in WMI enumeration order. When no
        /// adapter is IP-enabled it falls back to the first network interface's physical address,
        /// and it returns an empty string if anything throws, including the fallback.
        /// </summary>
        public static string GetMacAddress()
        {
            try
            {
                List<string> macAddresses = new List<string>();
                var wmi_class = new ManagementClass("Win32_NetworkAdapterConfiguration");
                foreach (var item_instance in wmi_class.GetInstances())
                {
                    if ((bool)item_instance["IPEnabled"])
                    {
                        macAddresses.Add(item_instance["MacAddress"].ToString());
                    }
                    item_instance.Dispose();
                }

                if (macAddresses.Count > 0)
                {
                    return macAddresses[0].ToString();
                }
                else
                {
                    // The fallback uses PhysicalAddress.ToString, which gives plain hex digits
                    // without separators, unlike the colon-separated WMI value.
                    return GetNetworkAdpaterID();
                }
            }
            catch (Exception)
            {
            }

            return "";
        }
        public static string GetNetworkAdpaterID()
        {
            NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();
            // Takes interfaces[0] without filtering, so the result depends on the platform's
            // enumeration order; an empty array throws IndexOutOfRangeException.
            return interfaces[0].GetPhysicalAddress().ToString();
        }

        /// <summary>
        /// 获取设备制造商
        /// </summary>
        /// <returns></returns>
        public static string GetManufacturer()
        {
            string manufacturer = "";
            try
            {
                // Only the first Win32_ComputerSystem instance is read. A null Manufacturer value
                // throws on ToString, and the catch turns that into an empty string.
                ManagementClass mc = new ManagementClass("Win32_ComputerSystem");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementBaseObject mo in moc)
                {
                    manufacturer = ((ManagementObject)mo).Properties["Manufacturer"].Value.ToString();
                    break;
                }
            }
            catch (Exception)
            {
            }
            return manufacturer;
        }

        public static string GetModel()
        {
            string model = "";
            try
            {
                // Follows the same pattern as GetManufacturer but reads Model instead.
                ManagementClass mc = new ManagementClass("Win32_ComputerSystem");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementBaseObject mo in moc)
                {
                    model = ((ManagementObject)mo).Properties["Model"].Value.ToString();
                    break;
                }
            }
            catch (Exception)
            {
            }
            return model;
        }
    }

    /// <summary>
    /// Describes the operating system; GetSystemInfo fills it from the registry product name, the
    /// OSVersion enum match and the WMI caption.
    /// </summary>
    public class SystemInfo
    {
        public string WindowsVersion { get; set; }

        public OSVersion OSVersion { get; set; }

        public string WindowsVersionNo { get; set; }

        public string Architecture { get; set; }

        /// <summary>
        /// Prefers the WMI caption when it is present; otherwise it formats the registry-derived
        /// parts as "name(enum)", and it returns an empty string when neither string is set.
        /// </summary>
        public override string ToString()
        {
            if (string.IsNullOrEmpty(WindowsVersion) && string.IsNullOrEmpty(WindowsVersionNo))
                return string.Empty;
            if (!string.IsNullOrEmpty(WindowsVersionNo))
                return WindowsVersionNo ?? "";
            return string.Format("{0}({1})", WindowsVersion, OSVersion);
        }
    }

    /// <summary>
    /// Used in two ways: GetMemoryInfo fills the per-module fields from Win32_PhysicalMemory, while
    /// GetRAMInfo fills only the usage totals. ToString prints only the per-module fields.
    /// </summary>
    public class RAMInfo
    {
        public string Manufacturer { get; set; }

        /// <summary>
        /// 速度：MHz
        /// </summary>
        public double Speed { get; set; }

        /// <summary>
        /// 容量：GB
        /// </summary>
        public double Capacity { get; set; }

        /// <summary>
        /// 型号
        /// </summary>
        public string PartNumber { get; set; }

        /// <summary>
        /// 全部 RAM GB
        /// </summary>
        public double TotalPhysicalMemoryGBytes { get; set; }

        /// <summary>
        /// 可用  RAM  GB
        /// </summary>
        public double MemoryAvailableGBytes { get; set; }

        /// <summary>
        /// 已使用 RAM  GB
        /// </summary>
        public double UsedMemoryGBytes { get; set; }

        /// <summary>
        /// 使用百分比  55
        /// </summary>
        public int UsedMemoryRatio { get; set; }


        public override string ToString()
        {
            return $"制造商：{Manufacturer}，型号：{PartNumber}，速度：{Speed}，容量：{Capacity}GB";
        }
    }

    public class MonitorHelper
    {
        /// <summary>
        /// Managed layout of the structure that RtlGetVersion fills; field order and sizes must
        /// match the native structure, including the fixed 128-character service-pack string.
        /// </summary>
        public struct OSVERSIONINFOEX
        {
            public int dwOSVersionInfoSize;
            public int dwMajorVersion;
            public int dwMinorVersion;
            public int dwBuildNumber;
            public int dwPlatformId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string szCSDVersion;
            public ushort wServicePackMajor;
            public ushort wServicePackMinor;
            public ushort wSuiteMask;
            public byte wProductType;
            public byte wReserved;
        }

        /// <summary>
        /// The values are passed to GetDpiForMonitor as the integers 0, 1 and 2, so the members
        /// must stay in their declared order.
        /// </summary>
        public enum MonitorDpiType
        {
            MDT_Effective_DPI,
            MDT_Angular_DPI,
            MDT_Raw_DPI
        }

        [DllImport("user32.dll")]
        private static extern IntPtr MonitorFromWindow(IntPtr hwnd, uint dwFlags);
        [DllImport("shcore.dll")]
        private static extern int GetDpiForMonitor(IntPtr hmonitor, MonitorDpiType dpiType, out uint dpiX, out uint dpiY);

        [DllImport("user32.dll")]
        private static extern uint GetDpiForWindow(IntPtr hwnd);

        [DllImport("user32.dll")]
        private static extern IntPtr GetDC(IntPtr hdc);
        [DllImport("user32.dll")]
        private static extern IntPtr ReleaseDC(IntPtr hWnd, IntPtr hdc);
        [DllImport("gdi32.dll")]
        private static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

        [DllImport("ntdll.dll")]
        private static extern int RtlGetVersion(out OSVERSIONINFOEX versionInfo);

        /// <summary>
        /// A status of 0 from RtlGetVersion means success; any non-zero status or exception yields
        /// the fixed fallback 6.2.9200.
        /// </summary>
        public static Version GetRealOSVersion()
        {
            try
            {
                OSVERSIONINFOEX osv = new OSVERSIONINFOEX();
                osv.dwOSVersionInfoSize = Marshal.SizeOf(osv);

                // PInvoke Rtl*Version must be called because 
                // GetVersionEx and GetVersion lie on Windows 8.1  and above

                if (RtlGetVersion(out osv) == 0)  // returns 0 (STATUS_SUCCESS) if successful
                    return new Version(osv.dwMajorVersion, osv.dwMinorVersion, osv.dwBuildNumber);
            }
            catch
            {
                // whatever happens, return a recent OS version
                return new Version(6, 2, 9200);  // Windows8
            }
            return new Version(6, 2, 9200);  // Windows8
        }

        /// <summary>
        /// Tries three sources in order of OS support and divides the DPI by 96, the 100% baseline,
        /// so 144 DPI gives 1.5. It uses per-window DPI from 10.0.14393, per-monitor effective DPI
        /// from 6.3, then the screen device context, and returns 1.0 if all fail.
        /// </summary>
        public static float GetScalingFactor(IntPtr hwnd)
        {
            try
            {
                // for Windows 10 with Anniversary Update
                if (GetRealOSVersion() >= new Version(10, 0, 14393))
                    return GetDpiForWindow(hwnd) / 96.0f;

                // GetDpiForMonitor since Windows 8.1
                if (GetRealOSVersion() >= new Version(6, 3))
                {
                    const int MONITOR_DEFAULTTONEAREST = 0x00000002;

                    IntPtr monitor = MonitorFromWindow(hwnd, MONITOR_DEFAULTTONEAREST);
                    // Only the horizontal DPI is used. A zero monitor handle or a non-zero result
                    // falls through to the device-context path.
                    if (monitor != IntPtr.Zero && GetDpiForMonitor(monitor, MonitorDpiType.MDT_Effective_DPI, out uint dpi_x, out uint dpi_y) == 0)
                    {
                        return dpi_x / 96.0f;
                    }
                }
            }
            catch (Exception)
            {

            }

            try
            {
                // before Windows 8.1
                IntPtr hDC = GetDC(IntPtr.Zero);
                // The screen-wide DC from GetDC(IntPtr.Zero) is released straight after the single
                // query.
                int DpiX = GetDeviceCaps(hDC, 88);
                ReleaseDC(IntPtr.Zero, hDC); //release the DC
                return DpiX / 96.0f;
            }
            catch (Exception)
            {

            }
            return 1.0f;  // last resort
        }

        /// <summary>
        /// 获取在这种缩放模式下的真实分辨率
        /// </summary>
        /// <returns></returns>
        public static Size GetResolution()
        {
            Size resolution = new Size();
            try
            {
                // Reads the width and height from the whole-screen device context; a missing DLL
                // or entry point lands in the catch, which uses the primary screen's bounds
                // instead.
                var hdc = GetDC(IntPtr.Zero);
                resolution.Width = GetDeviceCaps(hdc, 118);
                resolution.Height = GetDeviceCaps(hdc, 117);
                ReleaseDC(IntPtr.Zero, hdc); //release the DC
            }
            catch (Exception)
            {
                // 没有 user32/gdi32（Mono）时取主屏大小
                resolution = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Size;
            }
            return resolution;
        }

        /// <summary>
        /// 获取尺寸
        /// </summary>
        /// <returns></returns>
        public static Size GetScreenSize()
        {
            Size resolution = new Size();
            // Unlike GetResolution, this has no try block, so a failing native call propagates to
            // the caller, including GetScreenInch.
            IntPtr hdc = GetDC(IntPtr.Zero);
            resolution.Width = GetDeviceCaps(hdc, 4);//毫米
            resolution.Height = GetDeviceCaps(hdc, 6);
            ReleaseDC(IntPtr.Zero, hdc); //release the DC
            return resolution;
        }

        /// <summary>
        /// 英寸
        /// </summary>
        /// <returns></returns>
        public static float GetScreenInch()
        {
            Size resolution = GetScreenSize();
            // Finds the diagonal in millimetres by Pythagoras, divides it by 25.4 mm per inch and
            // rounds to one decimal: 344 x 194 mm gives sqrt(155972) ≈ 394.9 mm, about 15.5
            // inches.
            return (float)Math.Round(Math.Sqrt(Math.Pow(resolution.Width, 2) + Math.Pow(resolution.Height, 2)) / 25.4, 1);
        }
    }

    public class GPUInfo
    {
        public Size CurrentResolution { get; set; }

        public Size MaxScreenResolution { get; set; }

        public override string ToString()
        {
            // Formats both sizes as width*height; a default Size prints as 0*0.
            return $"当前分辨率：{CurrentResolution.Width}*{CurrentResolution.Height}，最大分辨率：{MaxScreenResolution.Width}*{MaxScreenResolution.Height}";
        }
    }

    /// <summary>
    /// Flat string form of everything GetDeviceInfo collects; a field stays null if collection
    /// stopped before reaching it.
    /// </summary>
    public class LocalDeviceInfoModel
    {
        public string cpu { get; set; }

        public string disk { get; set; }

        public string macAddress { get; set; }

        public string manufacturer { get; set; }

        public string memory { get; set; }

        public string productModel { get; set; }

        public string screen { get; set; }

        public string system { get; set; }
    }
}
