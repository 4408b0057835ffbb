using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Core.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.Core.Interfaces;
using JaldeMex.ProcessExpert.Core.DataObjects;

namespace JaldeMex.ProcessExpert.Core.ObjectContracts
{
    /// <summary>
    /// Data contract for the Folder Settings Transient Object
    /// </summary>
    [ServiceContract(Name="IFolderSettings")]
    public interface IFolderSettings
    {
        /// <summary>
        /// The FolderPerRow property
        /// </summary>
        [DataMember(Name = "FolderPerRow")]
        System.Int32 FolderPerRow { get;}
    }
}
