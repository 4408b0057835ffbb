namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer
{
    using JaldeMex.ProcessExpert.Topology;

    /// <summary>
    /// Service handler data.
    /// </summary>
    public class ServiceHandlerData
    {
        /// <summary>
        /// Gets or sets Secured service handler.
        /// </summary>
        public ISecuredServiceHandler SecuredServiceHandler { get; set; }

        /// <summary>
        /// Gets or sets Service handler.
        /// </summary>
        public ServiceHandler ServiceHandler { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the connection address is password protected.
        /// </summary>
        public bool IsProtected { get; set; }
    }
}
