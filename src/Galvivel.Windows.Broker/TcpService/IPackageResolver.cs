namespace Galvivel.Windows.Broker.TcpService
{
    /// <summary>
    /// Covariant, so a resolver of a derived package type can also serve as a base-type resolver.
    /// </summary>
    public interface IPackageResolver<out TPackageInfo> where TPackageInfo : IPackageInfo
    {
        /// <summary>
        /// Resolves the package from the buffer.
        /// </summary>
        /// <param name="bufferStream">The buffer stream.</param>
        TPackageInfo ResolvePackage(IBufferStream bufferStream);
    }
}
