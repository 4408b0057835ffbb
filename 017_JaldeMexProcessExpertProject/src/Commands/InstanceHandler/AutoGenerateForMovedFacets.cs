/*
 * Runs auto-generation for a container after facets were moved into it, first locking the
 * container they came from.
 */
using System.Collections.Generic;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Instantiation;
namespace JaldeMex.ProcessExpert.Project.Commands.InstanceHandler
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Commands.InstanceHandler")]
    public class AutoGenerateForMovedFacets : StaticTargetCommand
    {
        [DataMember]
        public long TargetContainer { get; set; }

        [DataMember]
        public long SourceContainer { get; set; }

        public override bool CanExecute()
        {
            return true;
        }

        public override Result Execute()
        {
            Container sourceContainer = SvcExecutionContext.Current.DataProvider.Open<Container>(SourceContainer);

            if (sourceContainer != null)
            {
                // The source container is locked for modification before any generation; a missing
                // source is skipped and the target is still processed.
                sourceContainer.LockForModification(sourceContainer.Identifier);
            }

            Container container = SvcExecutionContext.Current.DataProvider.Open<Container>(TargetContainer);
            if (container != null)
            {
                Project project = container.ParentProject;
                // Generation runs only if the target has a parent project, that project has
                // AutoGenerate set, and the container's content can be locked; otherwise the
                // command still returns success.
                if (project != null && project.AutoGenerate && container.CanLockContainerContent())
                {
                    project.AutoGenerateContainers(new List<Container> { container });
                }
            }

            return new Result { IsSuccess = true };
        }

        public override void Initialize()
        {
        }
    }
}
