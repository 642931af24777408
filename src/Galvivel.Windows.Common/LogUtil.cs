/*
 * Static wrapper that writes error messages through one NLog logger named after this class.
 */
using NLog;

namespace Galvivel.Windows.Common
{
    /// <summary>
    /// 日志
    /// </summary>
    public static class LogUtil
    {
        private static readonly ILogger logger = LogManager.GetCurrentClassLogger();

        public static void Error(string message)
        {
            logger.Error(message);
        }
    }
}
