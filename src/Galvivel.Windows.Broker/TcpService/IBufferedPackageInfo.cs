using System;
using System.Collections.Generic;

namespace Galvivel.Windows.Broker.TcpService
{
    /// <summary>
    /// 有缓冲区的包数据体接口
    /// </summary>
    public interface IBufferedPackageInfo
    {
        /// <summary>
        /// 包数据
        /// </summary>
        IList<ArraySegment<byte>> Data { get; }
    }
}
