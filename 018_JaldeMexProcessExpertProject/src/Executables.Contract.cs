using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.DataObjects;

namespace JaldeMex.ProcessExpert.Project
{
    /// <summary>
    /// Provides access to Executables information.
    /// </summary>    
    [DataContract(Name="Executables", Namespace="JaldeMex.ProcessExpert.Project")]
    public class Executables : TransientBase<Project>, ITransientObject
    {
    }
}
