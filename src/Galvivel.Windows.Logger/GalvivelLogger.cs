/*
 * Writes exceptions and info lines to the NLog logger named "Galvivel".
 */
using NLog;
using System;
using System.Threading.Tasks;

namespace Galvivel.Windows.Logger
{
    /// <summary>
    /// 日志（NLog）
    /// </summary>
    public static class GalvivelLogger
    {
        private static readonly ILogger logger = LogManager.GetLogger("Galvivel");

        public static void WriteException(Exception ex)
        {
            logger.Error(ex, ex.Message);
        }

        public static Task WriteLineAsync(string message)
        {
            // The Info call runs on the thread pool. The task completes when NLog returns, so
            // callers may await it or ignore it.
            return Task.Run(() => logger.Info(message));
        }
    }
}
