using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Contract of the topological entity
    /// </summary>
    [DataInterface]
    [Persistible]
    public interface ITopologyEntity : IEntity, IExternalizable
    {
        /// <summary>
        /// Gets the identifier
        /// </summary>
        [DataMember]
        string Identifier
        {
            // Read-only through this contract; the resource text requires identifiers to start
            // with a letter, use only letters, digits and underscore, and stay within 32
            // characters.
            get;
        }

        /// <summary>
        /// Gets the description
        /// </summary>
        [DataMember]
        string Description
        {
            // Read-only through this contract and serialized with the entity, like Identifier.
            get;
        }
    }
}
