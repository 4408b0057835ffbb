/*
 * Imports into a topology folder from the explorer, listed under the import command group.
 * Availability is controlled by visibility rather than CanExecute. ValidateVisibility hides the
 * entry when several items are selected or when the model is neither a TopologyRootEntity nor a
 * TopologyFolder, while CanExecute always returns true. Execute resolves the TopologyContext and
 * calls its Import with the folder view model and true.
 */
namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Commands
{
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.Topology;
    using JaldeMex.ProcessExpert.TopologyWorkArea.Context;
    using JaldeMex.ProcessExpert.CommonResources.Resources;

    /// <summary>
    /// Import Command.
    /// </summary>
    [CommandBinding(
                     typeof(TopologyFolderViewModel),
                     CommandTriggers.Explorer,
                     CommandInvokingEnvironments.TopologyExplorer,
                     "TopologyExplorer",
                     true,
                     DisplayOrder = 1,
                     GroupType = typeof(ImportCommandGroup))]
    public class ImportCommand : StaticTargetCommand
    {
        /// <summary>
        /// Gets the context associated with the command.
        /// </summary>
        public TopologyContext Context
        {
            get
            {
                // A target with its own Context is used directly, and the frame lookups below are
                // skipped.
                var contextualizedObject = this.Target as IContextualizedObject;
                if (contextualizedObject == null)
                {
                    // Otherwise a view model gives its Frame.ContextInfo, and anything else must
                    // be a FrameContent, whose Owner.ContextInfo is cast to TopologyContext.
                    return this.Target is IViewModel ? ((TopologyContext)((IViewModel)this.Target).Frame.ContextInfo) : ((TopologyContext)((FrameContent)this.Target).Owner.ContextInfo);
                }

                return contextualizedObject.Context;
            }
        }

        /// <summary>
        /// Initialize the Import Command.
        /// </summary>
        public override void Initialize()
        {
            this.DisplayName = TextResources.LabelTopology;
            this.AdditionalInfo = TextResources.ImportSbkToolTip;
        }

        /// <summary>
        /// Validate the command visibility.
        /// </summary>
        public override void ValidateVisibility()
        {
            // The target must be an IViewModel here, because the direct cast throws
            // InvalidCastException for anything else.
            if (((IViewModel)this.Target).Frame.Content is FrameViewModel)
            { 
                var fvm = ((IViewModel)this.Target).Frame.Content as FrameViewModel;
                // For example, with three items selected the entry is hidden and the early return
                // skips the model check.
                if (fvm.SelectedItems.Count > 1)
                {
                    this.IsVisible = false;
                    return;
                }
            }
            var viewModel = this.Target as IViewModel;
            if (viewModel != null)
            {
                // A single-selection view model is visible only for a TopologyRootEntity or
                // TopologyFolder model.
                this.IsVisible = viewModel.Model is TopologyRootEntity || viewModel.Model is TopologyFolder;
            }
            else
            {
                this.IsVisible = false;
            }
        }

        /// <summary>
        /// Execute the command.
        /// </summary>
        /// <returns>The execution result.</returns>
        public override Result Execute()
        {
            // The target must be a TopologyFolderViewModel, the type the binding attaches to; any
            // other target fails this cast.
            this.Context.Import(((TopologyFolderViewModel)this.Target), true);
            return new Result() { IsSuccess = true };
        }

        /// <summary>
        /// Determines whether this instance can execute the specified parameter.
        /// </summary>
        /// <returns>
        /// True if this instance can execute; otherwise, false.
        /// </returns>
        public override bool CanExecute()
        {
            // This always returns true because ValidateVisibility already hides the entry where
            // import does not apply.
            return true;
        }
    }
}
