using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Core.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.Core.Interfaces;
using JaldeMex.ProcessExpert.Core.DataObjects;

namespace JaldeMex.ProcessExpert.Core.ObjectContracts
{
    /// <summary>
    /// Data contract for the progressable Transient Object
    /// </summary>
    public interface IProgressable
    {
        /// <summary>
        /// The ProgressState property
        /// </summary>
        [DataMember(Name = "ProgressState")]
        System.String ProgressState { get;}
    }
}
