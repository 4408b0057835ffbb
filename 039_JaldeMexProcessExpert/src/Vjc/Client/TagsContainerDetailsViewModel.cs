/*
 * Shows a cluster's tag containers as a details list of ExplorerContainerViewModelBase items, with
 * reordering enabled and the container type "Tags". On cleanup, every listed item that implements
 * IDisposable is disposed before the base cleanup runs.
 */
namespace JaldeMex.ProcessExpert.Vjc.Client
{
    using System;
    using ClientEssentials.UIFramework;
    using ClientEssentials.UIFramework.Helpers;
    using ProjectWorkArea.Explorer;
    using Project = JaldeMex.ProcessExpert.Vjc.Project;

    public class TagsContainerDetailsViewModel : ContainerDetailsViewModel
    {
       public TagsContainerDetailsViewModel(Project.Cluster cluster, ProjectTreeItemViewModel parent, IViewFrame frame) : base(frame)
        {
            this.HeaderBrushKey = "BR_SE_Honeysuckle_orange";
            this.IconResourceKey = "Vjc_Tags";
            // Projects cluster.Tags into container view models, with the explorer parent passed as
            // their owner.
            this.Containers = cluster.Tags.AsViewModelCollection<Project.TagContainer, ExplorerContainerViewModelBase>((IViewModel)parent);
            this.AllowContainerReorder = true;
            this.ContainerType = "Tags";
        }

        /// <summary>
        /// Releases the managed resources.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            // Items are disposed before the base cleanup so the Containers collection is still
            // available while they are walked.
            foreach (var item in this.Containers)
            {
                var varDD = (item as IDisposable);
                if (varDD != null)
                {
                    varDD.Dispose();
                }
            }

            base.CleanUpmanagedResources();
        }

        public override HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return new HelpContext("PE.TagContainer", false, "");
        }
    }
}
