using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Interface for Deployable Changes
    /// </summary>
    [DataInterface]
    public interface IDeployableChanges
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is deployable.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is deployable; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        bool IsDeployable { get; set; }
    }
}
