namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Commands
{
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Catalog;
    using JaldeMex.ProcessExpert.TopologyWorkArea.Resources;
    using JaldeMex.ProcessExpert.TopologyWorkArea.Context;

    /// <summary>
    /// CatalogDialogSwitchViewCommand for TopologyWorkArea.
    /// </summary>
    [CommandBindingAttribute(
                         typeof(CatalogDialogViewModel),
                         CommandTriggers.CatalogTree,
                         CommandInvokingEnvironments.CatalogTab,
                         CatalogCommonResources.TopologyCategory,
                         DisplayOrder = 20,
                         DisplayCategory = 30)]
    public class CatalogDialogSwitchViewCommand : StaticTargetCommand
    {
        /// <summary>
        /// Gets the context associated with the command.
        /// </summary>
        public TopologyContext Context
        {
            get
            {
                // A target that is not an IContextualizedObject is resolved through its frame
                // instead; it must then be an IViewModel or a FrameContent, or the cast throws.
                var contextualizedObject = this.Target as IContextualizedObject;
                if (contextualizedObject == null)
                {
                    // View models read the context from their own frame, while frame content reads
                    // it from the owner frame; either way the ContextInfo must be a
                    // TopologyContext.
                    return this.Target is IViewModel ? ((TopologyContext)((IViewModel)this.Target).Frame.ContextInfo) : ((TopologyContext)((FrameContent)this.Target).Owner.ContextInfo);
                }

                return contextualizedObject.Context;
            }
        }

        /// <summary>
        /// Initialize Catalog Dialog Switch View Command.
        /// </summary>
        public override void Initialize()
        {
            // The icon and tooltip show the view the switch leads to, not the current one, so a
            // tree view offers the list icon and the reverse.
            this.IconResourceKey = ((CatalogDialogViewModel)this.Target).IsTreeView ? Globals.ListViewResource : Globals.TreeViewResource;
            this.AdditionalInfo = ((CatalogDialogViewModel)this.Target).IsTreeView ? TopologyTextResources.MsgxDisplayItemsList : TopologyTextResources.MsgxDisplayItemsTree;
        }

        /// <summary>
        /// Execute the command.
        /// </summary>
        /// <returns>The execution result.</returns>
        public override Result Execute()
        {
            ((CatalogDialogViewModel)this.Target).SwitchView();
            // Success is reported unconditionally; SwitchView gives no result to pass on.
            return new Result { IsSuccess = true };
        }

        /// <summary>
        /// Determines whether this instance can execute the specified parameter.
        /// </summary>
        /// <returns>
        /// True if this instance can execute; otherwise, false.
        /// </returns>
        public override bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Validate the command visibility.
        /// </summary>
        public override void ValidateVisibility()
        {
            // In the conflict view the base visibility check is skipped, so the command keeps
            // whatever visibility it already had.
            if (!((CatalogDialogViewModel)this.Target).IsConflictView)
            {
                base.ValidateVisibility();
            }
        }
    }
}
