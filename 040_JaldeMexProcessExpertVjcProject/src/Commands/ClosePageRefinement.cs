using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Project.Commands;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Custom type for closing work on Page in Vjc.Project kernel.
    /// </summary>
    [DataContract(Name = "ClosePageRefinement", Namespace="JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class ClosePageRefinement : CloseContainerRefinement
    {
    }
}
