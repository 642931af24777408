namespace Galvivel.Windows.Broker.TcpService
{
    /// <summary>
    /// the filter state constants
    /// </summary>
    public enum FilterState : byte
    {
        /// <summary>
        /// normal
        /// </summary>
        Normal = 0x00,
        /// <summary>
        /// error
        /// </summary>
        Error = 0x01
    }

    /// <summary>
    /// the process state constants
    /// </summary>
    public enum ProcessState : byte
    {
        /// <summary>
        /// completed
        /// </summary>
        Completed = 0x00,
        /// <summary>
        /// cached
        /// </summary>
        Cached = 0x01,
        /// <summary>
        /// error
        /// </summary>
        Error = 0x02
    }
}
