/*
 * Gathers static helpers for a desktop client: locating the application directory, storing the
 * login user and JSON config files beside the executable, reading hardware and OS details through
 * WMI, and small string, random, hash and time-format utilities. GetApplicationDirectory anchors
 * every file path here, so these files move with the executable. GetDeviceSN, GetMacAddress,
 * GetVersion, GetVideoController and GetOSVersion catch errors, log them through the shared NLog
 * logger and return a fallback string. GetCumputerResource combines the video reader, ComputerInfo
 * and a CPU performance counter into one report string.
 */
using Newtonsoft.Json;
using NLog;
using System;
using System.Collections.Generic;
using System.Device.Location;
using System.IO;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace Galvivel.Windows.Common
{
    public static class CommonUtils
    {
        /// <summary>
        /// One logger shared by the WMI readers below.
        /// </summary>
        private static readonly NLog.ILogger logger = LogManager.GetCurrentClassLogger();

        public static string GetApplicationDirectory()
        {
            try
            {
                // GetEntryAssembly returns null in some hosts. The exception that follows is
                // caught, and the app domain base directory is used instead.
                return Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            }
            catch
            {
                return AppDomain.CurrentDomain.BaseDirectory;
            }
        }

        public static void WriteCurrentLoginUser(string userId)
        {
            var userfile = Path.Combine(GetApplicationDirectory(), "userconfig.txt");
            // Stores the id in userconfig.txt beside the executable, the same file
            // ReadCurrentLoginUser reads.
            FileUtil.SaveTextFile(userId, userfile, Encoding.UTF8);
        }

        public static string ReadCurrentLoginUser()
        {
            string str = "";
            try
            {
                var path = Path.Combine(GetApplicationDirectory(), "userconfig.txt");
                str = FileUtil.ReadFileString(path).Trim();
                // The trimmed content is capped at 100 characters. Any exception while reading
                // yields an empty string.
                if (str.Length > 100)
                {
                    str = str.Substring(0, 100);
                }
            }
            catch (Exception ex)
            {
                str = "";
            }
            return str;
        }

        public static T ReadConfig<T>(string fileName)
        {
            var configFileName = Path.Combine(GetApplicationDirectory(), fileName);
            // A missing file returns default(T), which is null for reference types, instead of
            // throwing. Malformed JSON still throws from the deserializer.
            if (File.Exists(configFileName))
            {
                JsonSerializer serializer = new JsonSerializer();
                using (StreamReader sr = new StreamReader(configFileName))
                using (JsonReader reader = new JsonTextReader(sr))
                    return serializer.Deserialize<T>(reader);
            }
            else
                return default(T);
        }

        public static T ReadConfig<T>(string subPath, string fileName)
        {
            // Same as the single-name overload but under subPath. Reading never creates the
            // directory.
            var configFileName = Path.Combine(GetApplicationDirectory(), subPath, fileName);
            if (File.Exists(configFileName))
            {
                JsonSerializer serializer = new JsonSerializer();
                using (StreamReader sr = new StreamReader(configFileName))
                using (JsonReader reader = new JsonTextReader(sr))
                    return serializer.Deserialize<T>(reader);
            }
            else
                return default(T);
        }

        public static void SaveConfig<T>(string fileName, T data)
        {
            JsonSerializer serializer = new JsonSerializer();
            // StreamWriter creates or replaces the file. The application directory must already
            // exist; the subPath overload creates its folder first.
            using (StreamWriter sw = new StreamWriter(Path.Combine(GetApplicationDirectory(), fileName)))
            using (JsonWriter writer = new JsonTextWriter(sw))
            {
                serializer.Serialize(writer, data);
            }
        }

        public static void SaveConfig<T>(string subPath, string fileName, T data)
        {
            JsonSerializer serializer = new JsonSerializer();
            var subdir = Path.Combine(GetApplicationDirectory(), subPath);
            if (!Directory.Exists(subdir))
            {
                Directory.CreateDirectory(subdir);
            }
            using (StreamWriter sw = new StreamWriter(Path.Combine(subdir, fileName)))
            using (JsonWriter writer = new JsonTextWriter(sw))
            {
                serializer.Serialize(writer, data);
            }
        }

        public static string GetDeviceSN()
        {
            string snNumber = "";
            try
            {
                ManagementClass mcLoc = new ManagementClass("win32_bios");
                ManagementObjectCollection moc2 = mcLoc.GetInstances();
                foreach (ManagementObject mo in moc2)
                {
                    // Each BIOS instance overwrites the previous value, so the last serial wins. A
                    // null SerialNumber throws inside the try; the error is logged and the value
                    // set so far is kept.
                    snNumber = mo.Properties["SerialNumber"].Value.ToString();
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message);
            }
            return snNumber;
        }
        public static string GetMacAddress()
        {
            try
            {
                List<string> lstMac = new List<string>();
                ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
                foreach (ManagementObject mo in mc.GetInstances())
                {
                    // Only IP-enabled adapters count, and the first one's MAC is returned as WMI
                    // formats it. If there is none, CpuId is used instead, and any exception,
                    // including one from CpuId, gives an empty string.
                    if ((bool)mo["IPEnabled"])
                    {
                        lstMac.Add(mo["MacAddress"].ToString());
                    }
                    mo.Dispose();
                }
                return lstMac.Count > 0 ? lstMac[0].ToString() : CommonUtils.CpuId();
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message);
                return "";
            }

        }
        public static string GetCumputerResource()
        {
            Microsoft.VisualBasic.Devices.Computer myComputer = new Microsoft.VisualBasic.Devices.Computer();
            // VisualBasic's Computer.Info reports bytes, so dividing twice by 1024 yields whole
            // megabytes.
            int totalMemory = Convert.ToInt32(myComputer.Info.TotalVirtualMemory / 1024 / 1024);
            int availableMemory = Convert.ToInt32(myComputer.Info.AvailableVirtualMemory / 1024 / 1024);
            long m = System.Diagnostics.Process.GetCurrentProcess().VirtualMemorySize64 / 1048576;

            System.Diagnostics.PerformanceCounter PC_CPU = new System.Diagnostics.PerformanceCounter("Processor", "% Processor Time", "_Total");
            // The first NextValue of a performance counter returns 0. The counter is therefore
            // primed, the thread sleeps one second, and the second reading gives CPU use over that
            // interval, so this call blocks for about a second.
            PC_CPU.NextValue();
            System.Threading.Thread.Sleep(1000);
            // The third figure is available memory divided by total memory, times 100. Aggregate
            // throws on an empty disk list, which happens when GetDiskInfo returns no disks.
            return string.Format("虚拟内存占用率:{0}/{1}MB({2:F2}%)  \r\n当前进程占用的虚拟内存：{3}MB \r\n电脑显卡信息：{4} 电脑CPU使用率：{5:F2}%,\r\n RAM Info:{6}；\r\n Disk Info:{7}", availableMemory, totalMemory, availableMemory * 100.0 / totalMemory, m, GetVideoController(), PC_CPU.NextValue(), ComputerInfo.GetRAMInfo(), ComputerInfo.GetDiskInfo().Select(x => x.ToString()).Aggregate((a, b) => a + "," + b));
        }


        /// <summary>
        /// Falls back through UniqueId, ProcessorId, Name and Manufacturer. MaxClockSpeed is
        /// appended whenever both UniqueId and ProcessorId are empty, e.g. a Name with a speed of
        /// 3600 yields the name followed by 3600.
        /// </summary>
        private static string CpuId()
        {
            //Uses first CPU identifier available in order of preference
            string retVal = Identifier("Win32_Processor", "UniqueId");
            if (retVal == "") //If no UniqueID, use ProcessorID
            {
                retVal = Identifier("Win32_Processor", "ProcessorId");
                if (retVal == "") //If no ProcessorId, use Name
                {
                    retVal = Identifier("Win32_Processor", "Name");
                    if (retVal == "") //If no Name, use Manufacturer
                    {
                        retVal = Identifier("Win32_Processor", "Manufacturer");
                    }
                    retVal += Identifier("Win32_Processor", "MaxClockSpeed");
                }
            }
            return retVal;
        }


        private static string Identifier(string wmiClass, string wmiProperty)
        {
            string result = "";
            System.Management.ManagementClass mc = new System.Management.ManagementClass(wmiClass);
            System.Management.ManagementObjectCollection moc = mc.GetInstances();
            foreach (System.Management.ManagementObject mo in moc)
            {
                // Returns the first non-null value found across instances, or "" if no instance
                // has the property. WMI errors are not caught here and reach the caller.
                if (result == "")
                {
                    object value = mo[wmiProperty];
                    if (value != null)
                    {
                        result = value.ToString();
                        break;
                    }
                }
            }
            return result;
        }
        public static string GetVersion()
        {
            // Fallback text returned when the query fails or finds no instances.
            string ret = "查询失败";
            try
            {
                WindowsAPIType wAPIType = WindowsAPIType.Win32_ComputerSystemProduct;
                ManagementClass mcLoc = new ManagementClass(wAPIType.ToString());
                ManagementObjectCollection impObjects = mcLoc.GetInstances();
                foreach (ManagementObject mo in impObjects)
                {
                    // The last instance wins. The WMI class and property names come from ToString
                    // on the WindowsAPIType and WindowsAPIKeys values.
                    ret = mo[WindowsAPIKeys.Version.ToString()].ToString();
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message);
            }
            return ret;
        }

        public static string GetVideoController()
        {
            string str = string.Empty;
            try
            {
                ManagementObjectSearcher mos = new ManagementObjectSearcher("SELECT * FROM Win32_VideoController");
                ManagementObjectCollection moc = mos.Get();
                StringBuilder strb = new StringBuilder();
                foreach (ManagementObject mo in moc)
                {
                    string name = string.Format("{0}", mo["Name"]);
                    // AdapterRAM is in bytes, so 4294967296 shows as 4096 MB. Formatting through
                    // {0} turns a missing value into "", which Convert.ToInt64 rejects. In that
                    // case the catch is reached, and the result stays empty even if other adapters
                    // were read.
                    string mem = string.Format("{0}", mo["AdapterRAM"]);
                    string driverVersion = string.Format("{0}", mo["DriverVersion"]);
                    strb.Append(string.Format("显卡名称: {0}\r\n 显存大小：{1}MB\r\n 驱动版本: {2}\r\n", name, Convert.ToInt64(mem) / 1024 / 1024, driverVersion));
                }
                str = strb.ToString();
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message);
            }
            return str;
        }

        public static string GetOSVersion()
        {
            string s = "Windows 10";
            try
            {
                WindowsAPIType wAPIType = WindowsAPIType.Win32_OperatingSystem;
                ManagementClass mcLoc = new ManagementClass(wAPIType.ToString());
                ManagementObjectCollection impObjects = mcLoc.GetInstances();
                foreach (ManagementObject obj in impObjects)
                {
                    // Only the part of Name before the first '|' is kept, with "Microsoft"
                    // removed. This can leave a leading space, as in " Windows 10 Pro". If the
                    // query fails, the "Windows 10" default is returned.
                    s = obj[WindowsAPIKeys.Name.ToString()].ToString().Split('|')[0].Replace("Microsoft", "");
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message);
            }
            return s;
        }


        public static string UTF16To8(string str)
        {
            // Encodes to UTF-16, converts to UTF-8 and decodes again, so well-formed text comes
            // back equal to the input; lone surrogates become U+FFFD.
            byte[] utf16Bytes = Encoding.Unicode.GetBytes(str);
            byte[] utf8Bytes = Encoding.Convert(Encoding.Unicode, Encoding.UTF8, utf16Bytes);
            return Encoding.UTF8.GetString(utf8Bytes);
        }



        public static bool IsSys64bit()
        {
            // Reflects the pointer size of the current process, so a 32-bit process on a 64-bit OS
            // returns false.
            return IntPtr.Size == 8;
        }

        public static string GetRandomString(int iLength)
        {
            var no = "0123456789";
            StringBuilder sb = new StringBuilder();
            int sourceLen = no.Length;
            using (RandomNumberGenerator seed = RandomNumberGenerator.Create())
            {
                byte[] buffer = new byte[4];
                for (int i = 0; i < iLength; i++)
                {
                    seed.GetBytes(buffer);
                    // Four random bytes form a uint, which is reduced modulo 10 to pick a digit;
                    // for example, 1234567 picks '7'. The output has iLength digits and is empty
                    // for zero or a negative length.
                    sb.Append(no.Substring((int)(BitConverter.ToUInt32(buffer, 0) % (uint)sourceLen), 1));
                }
            }
            return sb.ToString();
        }

        public static string MD5(string str)
        {
            MD5 md5 = System.Security.Cryptography.MD5.Create();
            byte[] bts = Encoding.UTF8.GetBytes(str);
            byte[] data = md5.ComputeHash(bts);
            StringBuilder sb = new StringBuilder();
            foreach (byte d in data)
            {
                // "x2" gives two lowercase hex digits per byte, so the 16-byte digest of the UTF-8
                // input becomes 32 characters.
                sb.Append(d.ToString("x2"));
            }
            return sb.ToString();
        }

        public static bool IsTestEnv()
        {
            // Only the presence of ShowTestEnv.txt in the application directory matters; its
            // contents are never read.
            return File.Exists(CommonUtils.GetApplicationDirectory() + "\\ShowTestEnv.txt");

        }

        public static string ConvertMSToTime(int lCurMS, int lDurationMS)
        {
            // Integer division drops partial seconds, and minutes do not wrap into hours. For
            // example, 125500 ms of 3600000 ms gives 02:05/60:00.
            int lDurationSec = lDurationMS / 1000;
            int totalMin = lDurationSec / 60;
            int totalSec = lDurationSec % 60;

            int lCurSec = lCurMS / 1000;
            int curMin = lCurSec / 60;
            int curSec = lCurSec % 60;


            return String.Format("{0:00}:{1:00}/{2:00}:{3:00}", curMin, curSec, totalMin, totalSec);
        }

        public static string GetHeaderSid()
        {
            // The "n" format writes the GUID as 32 hex digits without hyphens, so each call
            // returns a new 34-character string starting with "pc".
            return string.Format("pc{0:n}", Guid.NewGuid());
        }
    }
}
