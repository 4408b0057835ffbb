using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.ExceptionHandling;

namespace JaldeMex.ProcessExpert.ClientEssentials.Commands
{
    /// <summary>
    /// Generic class to invoke a ClientCommand or ClientSideCommand via the IDomainObjectService
    /// from and InputBinding that needs a parameter to determine the CommandTrigger.
    /// </summary>
    public class InputBindingCommand : Disposable, ICommand
    {
        #region Properties

        protected IViewFrame ViewFrame { get; private set; }
        protected object SourceModel { get; private set; }
        protected object SourceViewModel { get; private set; }
        protected string ViewContext { get; private set; }

        protected CommandTriggers CommandTrigger { get; private set; }

        /// <summary>
        /// Argument specific to Commands that use RoutedEventArgs as a parameter.
        /// </summary>
        protected RoutedEventArgs Args { get; private set; }

        /// <summary>
        /// Correct command for CommandTrigger as determined by FindCommandForTrigger.
        /// </summary>
        protected IContextMenuCommand Command { get; set; }

        #endregion

        #region Construction

        public InputBindingCommand(IViewFrame frame, object sourceModel, object sourceViewModel, string execContext = null)
        {
            this.ViewFrame = frame;
            this.SourceViewModel = sourceViewModel;
            this.SourceModel = sourceModel;

            // A null context is stored as empty, which later makes GetClientCommand fall back to
            // the frame's InternalName.
            this.ViewContext = execContext ?? string.Empty;
        }

        #endregion

        #region ICommand Members

        public void Execute(object parameter)
        {
            // Execute relies on Command having been set by a preceding CanExecute call; it only
            // rechecks that the parameter yields event args.
            var args = FindArgs(parameter);
            if (args == null)
            {
                return;
            }

            // execute the command
            Command.Execute(parameter);

            // Marking the event handled stops it routing further, so another binding does not run
            // the same gesture again.
            args.Handled = true;
        }

        public virtual bool CanExecute(object parameter)
        {
            // Args reverified in Execute but we must have valid values
            // to return modified result from CanExecute.
            Args = FindArgs(parameter);
            if (null != Args)
            {
                var instance = SourceViewModel as IInteractiveViewModel;
                // Events raised by source types the view model asks to ignore disable the binding
                // outright.
                if (instance != null && instance.KnownInputCommandEventSourcesToIgnore().Contains(Args.OriginalSource.GetType()))
                {
                    return false;
                }

                CommandTrigger = Args.ToCommandTrigger();

                // Find the command we ultimately need to execute
                Command = FindCommandForTrigger();
                if (Command != null)
                {
                    return Command.CanExecute(parameter);
                }
            }

            return false;
        }

        public event EventHandler CanExecuteChanged;

        protected void OnCanExecuteChanged(EventArgs e)
        {
            var handler = CanExecuteChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion

        #region Private Methods

        IContextMenuCommand FindCommandForTrigger()
        {
            // A None trigger means the event maps to no command, so nothing is looked up.
            if (CommandTrigger == CommandTriggers.None)
            {
                return null;
            }

            CommandContext context;

            // If KeyInput, create command context based on key input event args.
            if (CommandTrigger == CommandTriggers.KeyInput)
            {
                // This cast holds because a KeyInput trigger comes from key event args.
                var keyInput = ((KeyEventArgs)Args).ToKeyGesture();
                context = new KeyInputCommandContext
                          {
                              CallingEnvironment = this.ViewFrame.Content.EnvironmentType,
                              ExecContextName = this.ViewContext,
                              TriggerArgs = null,
                              Triggers = CommandTrigger,
                              Hotkey = keyInput
                          };
            }
            else
            {
                context = new CommandContext
                          {
                              CallingEnvironment = this.ViewFrame.Content.EnvironmentType,
                              ExecContextName = this.ViewContext,
                              TriggerArgs = null,
                              Triggers = CommandTrigger
                          };
            }

            // Get the command to invoke
            return GetClientCommand(context);
        }

        /// <summary>
        /// Key input looks up a single command by hotkey; other triggers take the first matching
        /// command, or null when none match.
        /// </summary>
        protected virtual ClientCommand GetClientCommand(CommandContext context)
        {
            var keyInputContext = context as KeyInputCommandContext;
            if (keyInputContext != null)
            {
                return ViewFrame.DomainObjectService.GetClientCommandForKeyInput(SourceViewModel,
                                                                                 context.TriggerArgs,
                                                                                 keyInputContext.Hotkey);
            }

            // Retrieve a single command for the input binding.
            return ViewFrame.DomainObjectService
                        .GetClientCommands(SourceViewModel, context.Triggers, context.TriggerArgs,
                                           string.IsNullOrEmpty(context.ExecContextName)
                                               ? ViewFrame.InternalName
                                               : context.ExecContextName).FirstOrDefault();
        }

        /// <summary>
        /// Virtual so it can be overridden for other types of EventArgs.
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        protected virtual RoutedEventArgs FindArgs(object parameter)
        {
            // Revert to RoutedEventArgs
            return parameter as RoutedEventArgs;
        }

        /// <summary>
        /// Clean up managed resources in this instance.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            // Help GC by setting local member data to null.
            ViewFrame = null;
            SourceModel = null;
            SourceViewModel = null;
            Args = null;

            // Command is disposed here when it supports it, so instances are owned by this
            // binding.
            var disposable = Command as IDisposable;
            if(disposable != null)
            {
                disposable.Dispose();
            }

            // dispose base last
            base.CleanUpmanagedResources();
        }
        #endregion        

    }
}
