namespace JaldeMex.ProcessExpert.Topology
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.Data.Attribute;
    using Transient;

    /// <summary>
    /// Class that defines a logical Server Configuration.
    /// </summary>
    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    public class ServerLogicalConfiguration : CommunicationConfiguration
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ServerLogicalConfiguration" /> class.
        /// </summary>
        /// <param name="target">The given target.</param>
        public ServerLogicalConfiguration(PhysicalResource target) : base(target)
        {
        }

        /// <summary>
        /// The base server configuration holds no blocks, so it always reports empty whatever
        /// mapping info is passed.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "OK")]
        public virtual bool IsEmpty(CommunicationMappingInfo mappingInfo = null)
        {
            return true;
        }
    }
}
