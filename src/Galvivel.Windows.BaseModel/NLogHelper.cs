/*
 * Sends error and debug messages to one NLog logger named "Galvivel", created once on first use of
 * the class.
 */
using NLog;

namespace Galvivel.Windows.BaseModel
{
    /// <summary>
    /// NLog 日志
    /// </summary>
    public static class NLogHelper
    {
        private static readonly ILogger logger = LogManager.GetLogger("Galvivel");

        public static void Error(string message)
        {
            logger.Error(message);
        }

        public static void Debug(string message)
        {
            logger.Debug(message);
        }
    }
}
