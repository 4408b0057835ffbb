using System;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using System.Windows.Threading;

namespace JaldeMex.ProcessExpert.ClientEssentials.Commands
{
    /// <summary>
    /// This command implements an Execute method to be called by WPF command infrastructure
    /// </summary>
    public class ClientCommand : ContextMenuCommand
    {
        /// <summary>
        /// Creates a new instance of the <see cref="ClientCommand"/> class.
        /// </summary>
        /// <param name="command">The command to associate.</param>
        /// <param name="sourceViewModel">The view model triggering this command.</param>
        public ClientCommand(UserCommand command, object sourceViewModel)
            : base(command, sourceViewModel)
        {
            // AddSubmenuCommand creates further ClientCommands whose constructors explode their
            // own submenus, so nested groups are expanded recursively at construction.
            ExplodeSubmenuCommandGroup();
        }

        /// <summary>
        /// Abstract method to be implemented by the ClientCommandGroup to return a new instance of a ClientCommand
        /// </summary>
        /// <param name="cmd">The UserCommand that the ClientCommand wraps</param>
        /// <param name="sourceViewModel">The viewModel containing the ClientCommand parent (CommandGroup)</param>
        /// <returns>A new ClientCommand instance</returns>
        protected override IContextMenuCommand AddSubmenuCommand(UserCommand cmd, object sourceViewModel)
        {
            return new ClientCommand(cmd, sourceViewModel);                        
        }

        /// <summary>
        /// Executes the command after invoking all the required client callbacks
        /// </summary>
        public override void Execute(object parameter)
        {
            /* Note

            The code is encapsulated in a dispatcher action as the code executed here might trigger special client UI
            behavior which can use synchronous data service calls to the server to replace the regular flow.
            If the regular flow is broken the data service will throw an InvalidOperationException and the wait handles might already
            be disposed leading to an exception which is shown but not relevant. Thus the execution is deferred with a BeginInvoke to an
            idle state where the changes are applied and all calls to the data service will have returned already. 
            
            */
            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
            {
                // Execute has already returned when this runs on the calling thread's dispatcher.
                // The optional feedback handler brackets only UserCommand.Execute.
                if (CommandFeedbackHandler != null)
                {
                    CommandFeedbackHandler.BeforeCommandExecution(this);
                }

                UserCommand.Execute();

                if (CommandFeedbackHandler != null)
                {
                    CommandFeedbackHandler.AfterCommandExecution(this);
                }

                // base.Execute runs last, after the after-execution feedback.
                base.Execute(parameter);

            }), DispatcherPriority.Background);
        }
    }
}
