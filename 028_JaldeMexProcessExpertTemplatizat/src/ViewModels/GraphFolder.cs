using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.Templatization.Commands.Generic; 
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts; 

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{ 
    /// <summary>
    ///  Representation of a Folder.
    /// </summary>
    public class GraphFolder : GraphGroup, IContextualHelpProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GraphFolder" /> class.
        /// </summary>
        /// <param name="model">The <see cref="Folder" /> object that is represented by this instance.</param>
        /// <param name="parent">The <see cref="IExplorerTreeItemViewModel" />.</param>
        /// <param name="context">The editor context.</param>
        public GraphFolder(Folder model, IExplorerTreeItemViewModel parent, PackageContext context)
            : base(model, parent, context)
        {
        }


        /// <summary>
        /// Processes the rename operation for the process flow folder.
        /// </summary>
        /// <param name="args">The <see cref="ChangeValueEventArgs"/> instance containing the event data.</param>
        protected override void ProcessChangeName(ChangeValueEventArgs args)
        {
            // The fault is suppressed globally, so failures reach ProcessChangeNameResult through
            // the Result instead of the shared fault handling.
            Context.Execute(new UpdateProperty { Aggregate = Model, Property = "Identifier", Value = args.NewValue }, (i, e) => ProcessChangeNameResult(i, args), new[] { TemplatizationContext.GlobalFaultSuppression });
        }

        /// <summary>
        /// Processes the rename operation results for the process flow folder.
        /// </summary>
        /// <param name="invocation"> The CommandInvocation object for the rename operation.</param>
        /// <param name="args">The <see cref="ChangeValueEventArgs"/> instance containing the event data.</param>
        private void ProcessChangeNameResult(CommandInvocation invocation, ChangeValueEventArgs args)
        {
            Result result = invocation.Result;
            // Cleared on success, so an earlier rename error does not stay visible.
            NameChangeErrorIdentifier = result.IsSuccess ? null : result.ReasonForFailure;
            if (!result.IsSuccess && !string.IsNullOrEmpty(NameChangeErrorIdentifier))
            {
                // A concurrent-usage fault shows no dialog here but still cancels the edit.
                if (!(result.Fault is ConcurrentUsageFault))
                {
                    Context.ShowMessageBlockingAll(NameChangeErrorIdentifier, new MessageDialog { CommandHeader = TextResources.ActionRename, AssociatedTargets = new List<object> { Model } });
                }
                // A failure with no reason text leaves editing active, although HasError is still
                // set.
                CancelEditing = true;
            }

            RaiseViewModelPropertyChanged(() => NameChangeErrorIdentifier);
            // HasError is set on every failure, including one whose reason is empty.
            args.HasError = !result.IsSuccess;
        }

        /// <summary>
        /// Gets the data for GraphFolder that can be used in a drag and drop operation.
        /// </summary>
        /// <param name="dragDropInformation">The drag drop information about the drag and drop operation's current state.</param>
        /// <returns>An IDataObject.</returns>
        public override IDataObject GetData(CommonDragDropServices.DragDropInformation dragDropInformation)
        {
            IList source = ((TemplateExplorer)Context.Editor).SelectedItems;
            // The data carries the whole editor selection, not only this folder, so dragging one
            // folder moves every selected item.
            return new System.Windows.DataObject(typeof(IEnumerable<object>), source);
        }

        #region IContextualHelpProvider Members

        /// <summary>
        /// Gets the help context associated with a contextual help data or contextual help invoke context.
        /// </summary>
        /// <param name="item">The contextual help data object.</param>
        /// <param name="invokeContext">The contextual help invoke context.</param>
        /// <returns>The help context associated with the contextual help data or the context menu command invocation.</returns>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return new HelpContext("GT.FolderEntity");
        }

        /// <summary>
        /// Determines whether this instance of the provider can provide a help context for the specified contextual help data.
        /// </summary>
        /// <param name="item">The contextual help data object.</param>
        /// <param name="invokeContext">The contextual help invoke context.</param>
        /// <returns>
        /// If True then this provider should be used to obtain a help context for the specified contextual help data; otherwise, False.
        /// </returns>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // This provider answers only when the item has no help of its own, and then always
            // returns the fixed folder topic.
            return item.HelpItem == null;
        }
        #endregion
    }
}
