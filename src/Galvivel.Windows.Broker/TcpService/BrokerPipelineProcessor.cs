/*
 * Frames the broker TCP stream. Process appends received bytes to a BufferList, cuts off every
 * complete length-prefixed package it holds and leaves a partial package cached for the next call.
 * Pack builds outgoing frames in the same layout.
 */
using Newtonsoft.Json;
using System;
using System.Text;

namespace Galvivel.Windows.Broker.TcpService
{
    /// <summary>
    /// 长连接分包：每包为 4 字节大端长度 + UTF-8 JSON（BrokerPackageModel）
    /// </summary>
    public class BrokerPipelineProcessor : IPipelineProcessor
    {
        /// <summary>
        /// 单包最大长度
        /// </summary>
        public const int MaxPackageLength = 1024 * 1024;

        private readonly IPackageResolver<BrokerPackageModel> resolver = new BrokerPackageResolver();

        public BufferList Cache { get; } = new BufferList();

        public ProcessResult Process(ArraySegment<byte> segment)
        {
            var result = new ProcessResult();
            Cache.Add(segment);
            while (Cache.Total >= 4)
            {
                var header = Cache.Peek(4);
                // This is a big-endian read: header bytes 00 00 01 2C give a 300-byte body. A
                // first byte of 0x80 or more makes the int negative, and the next check rejects
                // it.
                int length = header[0] << 24 | header[1] << 16 | header[2] << 8 | header[3];
                if (length < 0 || length > MaxPackageLength)
                {
                    // A bad length drops all cached bytes, because later bytes cannot be framed
                    // from this header. Packages already cut in this call stay in the result.
                    Reset();
                    result.State = ProcessState.Error;
                    return result;
                }
                if (Cache.Total < 4 + length)
                {
                    break;
                }
                Cache.Take(4);
                result.Packages.Add(resolver.ResolvePackage(new BufferStream(Cache.Take(length))));
            }
            // Cached means leftover bytes are waiting for more data; Completed means the buffer is
            // empty.
            result.State = Cache.Total > 0 ? ProcessState.Cached : ProcessState.Completed;
            return result;
        }

        public void Reset()
        {
            Cache.Clear();
        }

        /// <summary>
        /// 打包：长度头 + JSON
        /// </summary>
        public static byte[] Pack(BrokerPackageModel package)
        {
            var body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(package));
            var data = new byte[4 + body.Length];
            // Uses the same byte order as the reader, so a 300-byte body writes 00 00 01 2C.
            data[0] = (byte)(body.Length >> 24);
            data[1] = (byte)(body.Length >> 16);
            data[2] = (byte)(body.Length >> 8);
            data[3] = (byte)body.Length;
            Buffer.BlockCopy(body, 0, data, 4, body.Length);
            return data;
        }
    }

    /// <summary>
    /// 包体 JSON 解析
    /// </summary>
    public class BrokerPackageResolver : IPackageResolver<BrokerPackageModel>
    {
        public BrokerPackageModel ResolvePackage(IBufferStream bufferStream)
        {
            var body = new byte[bufferStream.Length];
            bufferStream.Read(body, 0, body.Length);
            return JsonConvert.DeserializeObject<BrokerPackageModel>(Encoding.UTF8.GetString(body));
        }
    }
}
