namespace JaldeMex.ProcessExpert.Topology
{
    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Data.Externalization;

    /// <summary>
    /// Device configuration. This contains all the information related to device configuration that can be imported and exported from and to flat
    /// XML file.
    /// </summary>
    public class DeviceConfiguration : IExternalizable
    {
        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>
        /// The identifier of the device.
        /// </value>
        public string Identifier { get; private set; }

        /// <summary>
        /// Gets the reference instance.
        /// </summary>
        /// <value>
        /// The reference instance.
        /// </value>
        public TopologyInstanceRecord ReferenceInstance { get; private set; }

        /// <summary>
        /// Creates device configuration based on the specified module.
        /// </summary>
        /// <param name="module">The module.</param>
        public DeviceConfiguration(ITemplatizedTopologyEntity module)
        {
            // The cast assumes every templatized module is also an ITopologyEntity; if it is not,
            // an InvalidCastException is thrown.
            Identifier = ((ITopologyEntity)module).Identifier;
            // A record is taken from the module's reference instance at construction time, so
            // later changes to the module are not reflected.
            ReferenceInstance = new TopologyInstanceRecord(module.ReferenceInstance);
        }

        /// <summary>
        /// Writes the container.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public void Write(IWriter writer)
        {
            // The identifier is written as an attribute and the instance as a child element; Read
            // must use the same kinds and names to round-trip.
            writer.WriteAttribute("Identifier", Identifier);
            writer.Write("ReferenceInstance", ReferenceInstance);
        }

        /// <summary>
        /// Reads the container.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public void Read(IReader reader)
        {
            // Reads mirror Write exactly; a missing element leaves ReferenceInstance set to
            // whatever the reader returns for it.
            Identifier = reader.ReadAttribute<string>("Identifier");
            ReferenceInstance = reader.Read<TopologyInstanceRecord>("ReferenceInstance");
        }
    }
}
