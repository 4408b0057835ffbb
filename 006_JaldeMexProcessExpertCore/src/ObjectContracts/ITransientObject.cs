using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Core.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.Core.Interfaces;
using JaldeMex.ProcessExpert.Core.DataObjects;

namespace JaldeMex.ProcessExpert.Core.ObjectContracts
{
    /// <summary>
    /// Data contract for the Transient Object
    /// </summary>
    public interface ITransientObject
    {
        /// <summary>
        /// The TargetKey property
        /// </summary>
        [DataMember(Name = "TargetKey")]
        System.Int64 TargetKey { get;}
    }
}
