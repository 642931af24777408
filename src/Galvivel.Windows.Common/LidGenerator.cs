/*
 * Builds string IDs from one shared generator: the current timestamp, the worker id, and a
 * six-digit counter that restarts when the timestamp advances. NextId and GetInstance lock the
 * same object, so IDs are created one at a time.
 */
using Galvivel.Windows.Common.Helper;
using System;
using System.Text;

namespace Galvivel.Windows.Common
{
    public class LidGenerator
    {
        private static LidGenerator instance = null;
        private static readonly object obj = new object();

        private readonly string workerId;
        /** 上次生成ID的时间截 */
        private long lastTimestamp;
        /** 毫秒内自增，初始值为1 */
        private int START_NUMBER;

        private LidGenerator(string workID)
        {
            this.workerId = workID;
        }

        public static string UUID()
        {
            return Guid.NewGuid().ToString("n");
        }

        /// <summary>
        /// Only the first call's workID is used; later calls return the existing instance.
        /// </summary>
        public static LidGenerator GetInstance(string workID)
        {
            if (instance == null)
            {
                lock (obj)
                {
                    if (instance == null)
                    {
                        instance = new LidGenerator(workID);
                    }
                }
            }
            return instance;
        }

        public string NextId()
        {
            lock (obj)
            {
                // The counter is incremented before GetTimestamp, which resets it to 0 in a new
                // millisecond, so that ID ends 000000.
                System.Threading.Interlocked.Increment(ref START_NUMBER);
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.Append(GetTimestamp());
                stringBuilder.Append(workerId);
                stringBuilder.Append(START_NUMBER.ToString("D6"));
                // A 13-digit timestamp needs a 13-character workerId; a counter past 999999 adds a
                // digit and throws.
                if (stringBuilder.Length != 32)
                {
                    throw new System.NotSupportedException("生成id错误");
                }
                return stringBuilder.ToString();

            }
        }

        private long GetTimestamp()
        {
            long timestamp = TimeExtensions.CurrentTimeMillis();
            if (lastTimestamp == 0)
            {
                lastTimestamp = timestamp;
                return timestamp;
            }
            if (timestamp > lastTimestamp)
            {
                lastTimestamp = timestamp;
                START_NUMBER = 0;
                return timestamp;
            }
            // If the clock has not advanced or has moved back, the last timestamp is reused, and
            // the counter keeps the IDs distinct.
            return lastTimestamp;
        }

    }

}
