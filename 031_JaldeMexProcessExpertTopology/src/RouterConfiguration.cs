namespace JaldeMex.ProcessExpert.Topology
{
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.Data.Attribute;

    /// <summary>
    /// Class that defines the LogicalConfiguration for Router projection
    /// </summary>
    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    public class RouterConfiguration : CommunicationConfiguration
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RouterConfiguration" /> class.
        /// </summary>
        /// <param name="target">The given target.</param>
        public RouterConfiguration(PhysicalResource target) : base(target)
        {
        }
    }
}
