namespace JaldeMex.ProcessExpert.Vjc.Project.KernelCommands
{
    using JaldeMex.ProcessExpert.Project;
    using JaldeMex.ProcessExpert.Vjc.Connector;
    using JaldeMex.ProcessExpert.Vjc.Connector.VmCommands;
  
    /// <summary>Structure to store genie link information.</summary>
    internal struct GenieLink
    {
        /// <summary>Gets or sets Genie Facet</summary>
        public GenieProjectFacet Facet { get; set; }

        /// <summary>Gets or sets GenieAn Number</summary>
        public short GenieAn { get; set; }

        /// <summary>Gets or sets the Genie instance information</summary>
        public InstanceInfo Genie { get; set; }

        /// <summary>Gets or sets the type of connection</summary>
        public FindMethod FoundBy { get; set; }
    }
}
