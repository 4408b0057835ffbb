/*
 * Abstract base for the "Executables" node beneath a parent tree item. It reuses the parent's
 * model and brushes, and lets the first project executable extension on the frame content load its
 * executables during construction. InitializeContainer must supply an inner content provider
 * before Commands is read or cleanup runs, since both use it. Closing the frame is vetoed while
 * the node is busy or a wrap editor is opening or extracted, and delete faults get their own
 * message.
 */
namespace JaldeMex.ProcessExpert.ProjectWorkArea.Explorer
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;

    using CommonResources.Resources;

    using ClientEssentials.UIFramework;
    using ClientEssentials.UIFramework.Explorer.ViewModels;
    using ClientEssentials.UIFramework.ProgressStatus;

    using DocumentPresentation;

    using FoundationEssentials.DataContracts;

    using Interfaces;

    using Interfaces.Validation;

    using Project;

    using Resources;

    using Utilities;

    public abstract class ExecutablesViewModel : ProjectTreeItemViewModel, IContextualHelpProvider, IWrapEditable, IProgressStateProvider
    {
        private IExecutablesInnerContent innerContentProvider;

        #region Initialisation

        /// <summary>
        /// Overridable members are called in the constructor, so derived constructors have not yet
        /// run when they execute.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "OK")]
        protected ExecutablesViewModel(ITreeListViewItemViewModel parent, IViewFrame viewFrame)
            : base(parent.Model, parent, viewFrame)
        {
            this.AllowDragDrop = false;
            this.AllowOnlyDrag = false;
            this.AllowOnlyDrop = false;

            //load executables based on solution
            var handler = this.Frame.Content.Extensions().OfType<IProjectExecutableExtension>().FirstOrDefault();
            if (handler != null)
            {
                // The handler receives this object before Identifier and the icon and brush keys
                // below are assigned.
                handler.LoadExecutables(this, this.Frame);
            }

            Identifier = "Executables";
            IconBrushKey = parent.IconBrushKey;
            IconResourceKey = "Executables";
            BackgroundBrushKey = parent.BackgroundBrushKey;
        }

        /// <summary>
        /// Must be called before Commands or cleanup, which both dereference the provider.
        /// </summary>
        public void InitializeContainer(IExecutablesInnerContent contentProvider)
        {
            this.innerContentProvider = contentProvider;
        }

        /// <summary>
        /// Builds a new list on each read: the base commands first, then the provider's commands.
        /// </summary>
        public override IEnumerable<ICommand> Commands
        {
            get
            {
                var commands = base.Commands.ToList();
                commands.AddRange(this.innerContentProvider.Commands);
                return commands;
            }
        }

        #endregion

        #region Public Properties

        public override string Identifier { get; set; }
        public string IconKey { get; set; }
        /// <summary>
        /// This node never reports its base entity as locked.
        /// </summary>
        public bool IsBaseEntityLocked => false;

        #endregion

        #region ProgressVariables

        /// <summary>
        /// Progress state is never shown for this node: no icon, not visible, no tooltip.
        /// </summary>
        public Geometry ProgressIcon => null;

        public bool IsProgressStateVisible => false;

        public string ProgressTooltip => null;

        public bool IsWrapEditorOpenInProgress { get; set; }

        public bool IsWrapWindowExtracted { get; set; }

        #endregion

        #region Delegates

        public delegate void ExecutableCreatedEventHandler(Result createExecutableCommandResult);

        #endregion

        public override Tuple<bool, bool> CanRename()
        {
            return new Tuple<bool, bool>(false, false);
        }

        #region Overrides

        protected override void HandleFault(Result commandResult)
        {
            // Delete faults show the executable delete message, captioned with the delete action
            // and this node's identifier; other faults go to the base handler.
            if (commandResult.Fault is DeleteFault)
            {
                ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(
                    this.Frame,
                    ProjectTextResources.ExecutableDeleteMessage,
                    commandResult.Fault.Message, TextResources.ActionDelete + ": " + this.Identifier, this.IconResourceKey, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
            }
            else
            {
                base.HandleFault(commandResult);
            }
        }

        /// <summary>
        /// Returns no help context unless a derived node overrides it.
        /// </summary>
        public virtual HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return null;
        }

        /// <summary>
        /// Claims only requests whose HelpItem is null.
        /// </summary>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return item.HelpItem == null;
        }

        /// <summary>
        /// Disposes the inner content provider before the base cleanup.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            this.innerContentProvider.Dispose();
            base.CleanUpmanagedResources();
        }

        /// <summary>
        /// Cancels closing if any one of the three flags is set; otherwise it leaves the cancel
        /// flag unchanged.
        /// </summary>
        public void OnFrameClosing(object sender, CancellableEventArgs cancellableEventArgs)
        {
            if (this.IsBusy || this.IsWrapEditorOpenInProgress || this.IsWrapWindowExtracted)
            {
                cancellableEventArgs.Cancel = true;
            }
        }

        #endregion Overrides
    }
}
