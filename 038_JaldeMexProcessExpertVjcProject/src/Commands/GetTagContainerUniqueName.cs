using System.Linq;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Core;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Command for getting unique name of tag container
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class GetTagContainerUniqueName : StaticTargetCommand
    {
        /// <summary>
        /// Executes if can execute command returns true.
        /// </summary>
        /// <returns>true if command is enabled; otherwise false.</returns>
        public override bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Gets the unique name of a tag container.
        /// </summary>
        /// <returns>instance of Result.</returns>
        public override Result Execute()
        {            
            // The name is made unique across the tag containers of every cluster in the project,
            // not just one, so two clusters never receive the same generated name.
            string uniqueName = ((VjcProject)Target).Clusters.SelectMany(c => c.Tags).UniqueString("TagContainer_", t => t.Identifier);

            // This always reports success; the only way it fails is by throwing, for example when
            // the target is not a VjcProject.
            return new ResultObject<string>() { IsSuccess = true, Result = uniqueName };
        }

        /// <summary>
        /// Base Implementation not required
        /// </summary>
        public override void Initialize()
        {
            // Base Implementation not required
        }
    }
}
