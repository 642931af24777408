/*
 * Provides the current Unix time in milliseconds and a 64-bit ID generator. Each ID packs the time
 * since a fixed epoch, a datacenter id, a worker id and a per-millisecond counter. NextId runs
 * under a lock, so a single IdWorker instance can be shared across threads.
 */
using System;

namespace Galvivel.Windows.Common.Helper
{
    /// <summary>
    /// 时间扩展
    /// </summary>
    public static class TimeExtensions
    {
        /// <summary>
        /// 当前时间的unix时间戳(毫秒)
        /// </summary>
        public static long CurrentTimeMillis()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }
    }

    /// <summary>
    /// 雪花算法id生成器
    /// </summary>
    public class IdWorker
    {
        /// <summary>
        /// Epoch offset in milliseconds, subtracted from the clock before packing.
        /// </summary>
        private const long Twepoch = 1288834974657L;
        private const int WorkerIdBits = 5;
        private const int DatacenterIdBits = 5;
        private const int SequenceBits = 12;
        /// <summary>
        /// Evaluates to 4095, the low 12 bits; the sequence wraps at this value.
        /// </summary>
        private const long SequenceMask = -1L ^ (-1L << SequenceBits);

        private readonly long workerId;
        private readonly long datacenterId;
        private long sequence;
        private long lastTimestamp = -1L;
        private readonly object locker = new object();

        public IdWorker(long workerId, long datacenterId, long sequence)
        {
            this.workerId = workerId;
            this.datacenterId = datacenterId;
            this.sequence = sequence;
        }

        public long NextId()
        {
            lock (locker)
            {
                long timestamp = TimeExtensions.CurrentTimeMillis();
                // Within the same millisecond the counter increments. The 4096th ID wraps it to 0,
                // and the loop spins until the clock moves to the next millisecond.
                if (timestamp == lastTimestamp)
                {
                    sequence = (sequence + 1) & SequenceMask;
                    if (sequence == 0)
                    {
                        while (timestamp <= lastTimestamp)
                        {
                            timestamp = TimeExtensions.CurrentTimeMillis();
                        }
                    }
                }
                else
                {
                    // Any other timestamp restarts the counter at 0.
                    sequence = 0;
                }
                lastTimestamp = timestamp;
                // The timestamp sits above bit 22, the datacenter id at bit 17, the worker id at
                // bit 12 and the sequence in bits 0–11. For example, datacenter 1, worker 2 and
                // sequence 3 give low bits 131072 + 8192 + 3 = 139267.
                return ((timestamp - Twepoch) << (WorkerIdBits + DatacenterIdBits + SequenceBits))
                    | (datacenterId << (WorkerIdBits + SequenceBits))
                    | (workerId << SequenceBits)
                    | sequence;
            }
        }
    }
}
