/*
 * Holds received bytes across reads for the framing code. BufferList keeps copied segments, and
 * Peek and Take read from their combined front. BufferStream hands one taken package to the
 * resolver as a read-only stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Galvivel.Windows.Broker.TcpService
{
    /// <summary>
    /// 可读的包数据
    /// </summary>
    public interface IBufferStream
    {
        long Length { get; }

        int Read(byte[] buffer, int offset, int count);
    }

    /// <summary>
    /// 一个包的数据
    /// </summary>
    public class BufferStream : MemoryStream, IBufferStream
    {
        public BufferStream(byte[] data) : base(data, false)
        {
        }
    }

    /// <summary>
    /// 已收到、尚未成包的数据
    /// </summary>
    public class BufferList
    {
        private readonly List<ArraySegment<byte>> segments = new List<ArraySegment<byte>>();

        /// <summary>
        /// Total is recomputed over all segments on every access.
        /// </summary>
        public int Total => segments.Sum(s => s.Count);

        /// <summary>
        /// 缓存一段数据（复制，接收缓冲区会被重用）
        /// </summary>
        public void Add(ArraySegment<byte> segment)
        {
            segments.Add(new ArraySegment<byte>(segment.ToArray()));
        }

        /// <summary>
        /// 取出开头的 count 字节
        /// </summary>
        public byte[] Take(int count)
        {
            // Take flattens every segment, splits the bytes at count and collapses the remainder
            // into one segment. Asking for more than Total returns only the bytes present and
            // empties the list.
            var data = segments.SelectMany(s => s).Take(count).ToArray();
            var rest = segments.SelectMany(s => s).Skip(count).ToArray();
            segments.Clear();
            if (rest.Length > 0)
            {
                segments.Add(new ArraySegment<byte>(rest));
            }
            return data;
        }

        /// <summary>
        /// 查看开头的 count 字节
        /// </summary>
        public byte[] Peek(int count)
        {
            // Peek leaves the data in place and returns fewer than count bytes when less is
            // cached.
            return segments.SelectMany(s => s).Take(count).ToArray();
        }

        public void Clear()
        {
            segments.Clear();
        }
    }

    /// <summary>
    /// 一次处理的结果
    /// </summary>
    public class ProcessResult
    {
        public ProcessState State { get; set; }

        public List<IPackageInfo> Packages { get; set; } = new List<IPackageInfo>();
    }
}
