using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Project.Commands;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Custom type for starting work on Page in Vjc.Project kernel.
    /// </summary>
    [DataContract(Name = "StartPageRefinement", Namespace="JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class StartPageRefinement : StartContainerRefinement
    {
    }
}
