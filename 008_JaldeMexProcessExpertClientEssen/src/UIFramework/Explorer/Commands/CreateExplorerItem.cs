/*
 * Wraps a TInnerCommand that creates a child under an explorer item. Initialize builds the inner
 * command against the target's model and unwraps a lazy item wrapper. CanExecute reflects the
 * inner command's enabled state, and Execute asks the tree item to create the child through a
 * dynamic call. Initialize must run before CanExecute or Execute, since InnerCommand is unset
 * until then.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.Commands
{
    public abstract class CreateExplorerItem<TInnerCommand> : StaticTargetCommand, IWellKnownCommandHolder
        where TInnerCommand : UserCommand, new()
    {

        /// <summary>
        /// Gets or sets whether the target item is a lazy item.
        /// </summary>
        protected bool IsLazyTargetItem { get; set; }

        /// <summary>
        /// Returns the view model inside a LazyItemViewModel wrapper, or Target itself when it is
        /// not wrapped.
        /// </summary>
        private object CommandTarget
        {
            get
            {
                LazyItemViewModel targetItemWrapper = Target as LazyItemViewModel;
                return targetItemWrapper == null ? Target : targetItemWrapper.ViewModel;
            }

        }

        /// <summary>
        /// Command route validation.
        /// </summary>
        /// <returns></returns>
        public override bool CanExecute()
        {
            // The disabled reason and enabled state both come from the inner command, so this
            // command is enabled exactly when the inner one is.
            ReasonIfDisabled = InnerCommand.ReasonIfDisabled;
            return InnerCommand.IsEnabled;            
        }

        /// <summary>
        /// Command execution implementation.
        /// </summary>
        /// <returns></returns>
        public override Result Execute()
        {
            // Target is treated as IExplorerTreeItemViewModel, or else as
            // ITreeListViewItemViewModel; CreateChildExplorerItem is resolved at run time on
            // whichever of these it is.
            dynamic targetItem = (object)(Target as IExplorerTreeItemViewModel) ?? Target as ITreeListViewItemViewModel;
            if (IsLazyTargetItem)
            {
                SetBrowserFlag();
                (targetItem as dynamic).CreateChildExplorerItem(InnerCommand, true);
                // For lazy items, SetBrowserFlag runs first and true is passed as the extra
                // argument.
                return null; // Asynchronous call
            }
            (targetItem as dynamic).CreateChildExplorerItem(InnerCommand);
            return null;
        }

        /// <summary>
        /// Command Initialization.
        /// </summary>
        public override void Initialize()
        {
            // The inner command is aimed at the model of the original Target before Target is
            // replaced by the unwrapped view model, so the order of these lines matters.
            TInnerCommand cmd = new TInnerCommand();
            cmd.Target = ((IViewModel)Target).Model;
            InnerCommand = cmd;
            Target = CommandTarget;
        }

        public UserCommand InnerCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Hook that runs only for lazy target items, just before the child is created; it is empty
        /// by default.
        /// </summary>
        protected virtual void SetBrowserFlag() { }

    }
}
