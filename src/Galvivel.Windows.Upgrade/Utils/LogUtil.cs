/*
 * Appends timestamped lines to a per-day file in the Log folder under the application base
 * directory, and swallows any error so logging cannot stop the upgrade.
 */
using System;
using System.IO;

namespace Galvivel.Windows.Upgrade.Utils
{
    /// <summary>
    /// 升级日志：写入升级程序目录下 Log\upgrade_yyyyMMdd.log
    /// </summary>
    public static class LogUtil
    {
        private static readonly object locker = new object();

        public static void WriteLog(string message)
        {
            try
            {
                var dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
                // The lock serialises appends from the background upgrade thread and other threads
                // in this process, but not from other processes.
                lock (locker)
                {
                    Directory.CreateDirectory(dir);
                    File.AppendAllText(Path.Combine(dir, $"upgrade_{DateTime.Now:yyyyMMdd}.log"), $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {message}{Environment.NewLine}");
                }
            }
            catch (Exception)
            {
                //日志写入失败不影响升级
            }
        }
    }
}
