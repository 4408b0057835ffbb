using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Project;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Create command for Supervision
    /// </summary>
    [DataContract(Name = "CreateSupervision", Namespace="JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class CreateSupervision : CreateExBase<JaldeMex.ProcessExpert.Project.Project, ProjectDomainRoot>
    {
    }
}
