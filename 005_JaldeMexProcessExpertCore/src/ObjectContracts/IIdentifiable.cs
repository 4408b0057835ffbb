/*
 * Exposes an object's Identifier as a read-only string on a DataInterface contract.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;

namespace JaldeMex.ProcessExpert.Core.ObjectContracts
{
    /// <summary>
    /// Provide the implementation which object can be identified by the name "Identifier"
    /// </summary>
    [DataInterface]
    public interface IIdentifiable
    {
        [DataMember]
        string Identifier { get; }
    }
}
