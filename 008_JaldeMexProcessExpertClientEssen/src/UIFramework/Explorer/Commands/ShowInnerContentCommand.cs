using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.Commands
{
    /// <summary>
    /// Base command class for commands that shows the inner contents of a collection type node
    /// </summary>
    /// <typeparam name="TInnerCommand">Inner command that will return a new model collection object</typeparam>
    /// <remarks>
    /// Target node needs to update its collections with the new object returned by the inner command
    /// </remarks>
    public abstract class ShowInnerContentCommand<TInnerCommand> : StaticTargetCommand, IWellKnownCommandHolder
        where TInnerCommand : UserCommand, new()
    {
        public override bool CanExecute()
        {
            ReasonIfDisabled = InnerCommand.ReasonIfDisabled;
            return InnerCommand.IsEnabled;
        }

        public override Result Execute()
        {
            // IsBusy is set before the call and cleared only in the continuation, so a fault
            // leaves the node busy.
            IInnerContentContainerTreeItemViewModel target = (IInnerContentContainerTreeItemViewModel)Target;
            target.IsBusy = true;

            // Invoke the Command
            target.Frame.DomainObjectService.ExecuteCommand(InnerCommand).ProceedWith(
                delegate()
                {
                    // Initialize the expanded content of the node
                    target.ExpandInnerContent();
                    target.IsBusy = false;
                });
            // Returns null because the work finishes asynchronously.
            return null;
        }

        public override void Initialize()
        {
            TInnerCommand command = new TInnerCommand();
            // The inner command targets the node's model; CanExecute reads InnerCommand, so
            // Initialize must come first.
            command.Target = ((IViewModel)Target).Model;
            InnerCommand = command;
        }

        public UserCommand InnerCommand { get; set; }
    }
}
