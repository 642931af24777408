using System;

namespace Galvivel.Windows.Broker.TcpService
{
    /// <summary>
    /// Holds state across Process calls through Cache. Reset restores the original state before the
    /// processor is reused.
    /// </summary>
    public interface IPipelineProcessor
    {
        /// <summary>
        /// Gets the cached buffer.
        /// </summary>
        /// <value>The cache.</value>
        BufferList Cache { get; }
        /// <summary>
        /// Processes the specified buffer.
        /// </summary>
        /// <param name="segment">The buffer segment.</param>
        ProcessResult Process(ArraySegment<byte> segment);
        /// <summary>
        /// Resets this instance to the original state.
        /// </summary>
        void Reset();
    }
}
