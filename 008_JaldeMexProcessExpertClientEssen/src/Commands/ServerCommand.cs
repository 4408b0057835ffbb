using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.ViewModels;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using System;

namespace JaldeMex.ProcessExpert.ClientEssentials.Commands
{
    /// <summary>
    /// Wraps server command to handle status/busy indicator.
    /// </summary>
    public class ServerCommand : ContextMenuCommand
    {
        /// <summary>
        /// Service used to execute the wrapped command.
        /// </summary>
        private readonly IDomainObjectService targetSvc;

        /// <summary>
        /// CRUD to execute.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="sourceViewModel"></param>
        /// <param name="targetService"></param>
        public ServerCommand(UserCommand command, Object sourceViewModel, IDomainObjectService targetService)
            : base(command, sourceViewModel)
        {
            this.targetSvc = targetService;
            // Submenu commands are expanded through AddSubmenuCommand, so each child is also a
            // ServerCommand sharing this service.
            ExplodeSubmenuCommandGroup();
        }

        /// <summary>
        /// Allows for code readability when referring to the command being wrapped.
        /// </summary>
        public UserCommand InnerCommand
        {
            get { return this.UserCommand; }
        }

        /// <summary>
        /// Override for use within ExplodeSubmenuCommandGroup helper.
        /// </summary>
        protected override IContextMenuCommand AddSubmenuCommand(UserCommand cmd, object sourceViewModel)
        {
            return new ServerCommand(cmd, sourceViewModel, targetSvc);
        }

        /// <summary>
        /// Override to tap into execution, in order to notify the command feedback handler
        /// of command execution attempt and successful completion.
        /// </summary>
        public override void Execute(Object parameter)
        {
            // The handler is checked once, so the before and after notifications stay paired even
            // if it changes later.
            bool needsNotification = CommandFeedbackHandler != null;
            if(needsNotification)
            {
                CommandFeedbackHandler.BeforeCommandExecution(this);
            }

            var invocation = targetSvc.ExecuteCommand(this.UserCommand);
            // AfterCommandExecution runs on completion of the invocation, not when this method
            // returns.
            invocation.ProceedWith(() =>
            {
                if (needsNotification)
                {
                    CommandFeedbackHandler.AfterCommandExecution(this);
                }
            });

            if(needsNotification)
            {
                // Feedback from the server invocation reaches the handler only when one was
                // present at the start.
                invocation.Subscribe(CommandFeedbackHandler.ProcessCommandFeedback);
            }

            // The base Execute runs right after the server call is started, without waiting for it
            // to complete.
            base.Execute(parameter);
        }

       
    }
}
