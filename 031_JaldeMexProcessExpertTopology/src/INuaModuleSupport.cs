namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Interface for module with NUA support.
    /// </summary>
    public interface INuaModuleSupport
    {
        /// <summary>
        /// Gets or sets the tcp port number of the module.
        /// </summary>
        string TcpListeningPort
        {
            // The port is kept as a string, so range checks are not enforced by the type; the
            // resource text limits valid ports to 49152 through 65535.
            get;
            // Setter accepts any string; validation must happen before assignment or in the
            // implementation.
            set;
        }

        /// <summary>
        /// To Check whether module supports NUA or not.
        /// </summary>
        /// <returns>True if module supports NUA else false.</returns>
        bool IsModuleSupportsNua();

        /// <summary>
        /// Get the tcp port number of the module
        /// </summary>
        /// <returns>Tcp port number.</returns>
        string GetTcpListeningPort();

    }
}
