/*
 * Exports devices from the topology explorer as an entry in the export command group. Context
 * resolves the TopologyContext from the target, and Execute passes it an identifier string.
 * CanExecute limits the command to a single selected item whose model is a DomainRoot. Because
 * ValidateVisibility always shows the entry, CanExecute alone decides whether it can be used.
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
    /// Export Devices Command.
    /// </summary>
    [CommandBinding(
                     typeof(IMultiExport),
                     CommandTriggers.Explorer,
                     CommandInvokingEnvironments.TopologyExplorer,
                     "TopologyExplorer",
                     true,
                     DisplayOrder = 2,
                     GroupType = typeof(ExportCommandGroup))]
    public class ExportDevicesCommand : StaticTargetCommand
    {
        /// <summary>
        /// Gets the context associated with the command.
        /// </summary>
        public TopologyContext Context
        {
            get
            {
                // A target that implements IContextualizedObject supplies its own Context, and the
                // fallbacks below are skipped.
                var contextualizedObject = this.Target as IContextualizedObject;
                if (contextualizedObject == null)
                {
                    // A view model yields its Frame.ContextInfo. Any other target is cast to
                    // FrameContent and yields Owner.ContextInfo, so a target of neither type
                    // throws InvalidCastException, as does a ContextInfo that is not a
                    // TopologyContext.
                    return this.Target is IViewModel ? ((TopologyContext)((IViewModel)this.Target).Frame.ContextInfo) : ((TopologyContext)((FrameContent)this.Target).Owner.ContextInfo);
                }

                return contextualizedObject.Context;
            }
        }

        /// <summary>
        /// Initialize the Export Command.
        /// </summary>
        public override void Initialize()
        {
            this.DisplayName = TextResources.Devices;
            this.AdditionalInfo = TextResources.ExportDevicesToolTip;
        }

        /// <summary>
        /// Validate the command visibility.
        /// </summary>
        public override void ValidateVisibility()
        {
            // The entry stays visible regardless of selection; enabling is left to CanExecute.
            this.IsVisible = true;
        }

        /// <summary>
        /// Execute the command.
        /// </summary>
        /// <returns>The execution result.</returns>
        public override Result Execute()
        {
            var viewModel = this.Target as IViewModel;
            // The empty string is what gets exported against unless the target is a RootViewModel,
            // in which case its Identifier is used.
            string target = string.Empty;
            if (viewModel != null && viewModel is RootViewModel)
            {
                target = ((RootViewModel)viewModel).Identifier;
            }

            this.Context.ExportDevices(target);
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
            // The selection count is checked only when the frame content is a FrameViewModel. For
            // example, with two nodes selected this returns false even if the target's model is a
            // DomainRoot.
            if (this.Target is IViewModel && ((IViewModel)this.Target).Frame.Content is FrameViewModel)
            {
                var fvm = ((IViewModel)this.Target).Frame.Content as FrameViewModel;
                if (fvm.SelectedItems.Count > 1)
                {
                    return false;
                }               
            }

            var viewModel = this.Target as IViewModel;
            if (viewModel != null)
            {
                // With a single selection, a view model target is enabled only when its model is a
                // DomainRoot.
                return viewModel.Model is DomainRoot;
            }

            // A target that is not a view model is enabled.
            return true;
        }
    }
}
