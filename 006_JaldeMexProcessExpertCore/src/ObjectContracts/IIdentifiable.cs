using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Core.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.Core.Interfaces;
using JaldeMex.ProcessExpert.Core.DataObjects;

namespace JaldeMex.ProcessExpert.Core.ObjectContracts
{
    /// <summary>
    /// Data contract for the Identifiable Transient Object
    /// </summary>
    public interface IIdentifiable
    {
        /// <summary>
        /// The Identifier property
        /// </summary>
        [DataMember(Name = "Identifier")]
        System.String Identifier { get;}
    }
}
