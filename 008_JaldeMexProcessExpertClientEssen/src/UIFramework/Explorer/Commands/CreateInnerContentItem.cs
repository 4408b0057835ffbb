using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.Commands
{
    /// <summary>
    /// Create inner content item command.
    /// Creates a command which creates the inner element for a certain type of item.
    /// </summary>
    /// <typeparam name="TInnerCommand">The inner command to be created.</typeparam>
    public abstract class CreateInnerContentItem<TInnerCommand> : StaticTargetCommand, IWellKnownCommandHolder
        where TInnerCommand : UserCommand, new()
    {
        public override bool CanExecute()
        {
            // The disabled reason is copied from the inner command so the menu shows why it is
            // disabled.
            ReasonIfDisabled = InnerCommand.ReasonIfDisabled;
            return InnerCommand.IsEnabled;
        }

        public override Result Execute()
        {
            ((IInnerContentContainerTreeItemViewModel)Target).CreateInnerContentItem(InnerCommand);

            return new Result { IsSuccess = true };
        }

        public override void Initialize()
        {
            var innerCommand = new TInnerCommand();
            // The inner command acts on the model of the target, not on the view model.
            innerCommand.Target = ((IViewModel)Target).Model;
            InnerCommand = innerCommand;
        }

        public UserCommand InnerCommand { get; set; }
    }
}
