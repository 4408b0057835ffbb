using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core.Commands;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Create command object for Page
    /// </summary>
    [DataContract(Name = "CreatePage", Namespace="JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class CreatePage : CreateTransientBase<VjcProject, Page>
    {
    }
}
