using System;
using System.Windows.Input;

namespace JaldeMex.ProcessExpert.Core.Helper
{
    /// <summary>
    /// Command to handle custom events of Relay control
    /// </summary>
    public class RelayCommand : ICommand
    {
        /// <summary>
        /// Action on execute method
        /// </summary>
        private readonly Action execute;

        /// <summary>
        /// Function to set whether can execute method of the 
        /// </summary>
        private readonly Func<bool> canExecute;

        /// <summary>
        /// Initializes a new instance of the <see cref="RelayCommand"/> class which is used to handle binded command.
        /// </summary>
        /// <param name="execute">Action on execute method</param>
        public RelayCommand(Action execute)
            : this(execute, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RelayCommand"/> class which is used to handle binded command.
        /// </summary>
        /// <param name="execute">Action on execute method</param>
        /// <param name="canExecute">Function to set whether can execute method is set</param>
        public RelayCommand(Action execute, Func<bool> canExecute)
        {
            // Only execute is required. A null canExecute means the command can always run.
            if (execute == null)
            {
                throw new ArgumentNullException("execute");
            }

            this.execute = execute;
            this.canExecute = canExecute;
        }

        /// <summary>
        /// An EventHandler to indicate if command on CanExecute needs to be rechecked.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            // Bubble the event up to the CommandManager
            add { CommandManager.RequerySuggested += value; }
            // Handlers are registered with the WPF CommandManager, which keeps weak references.
            // Callers must keep their own reference or the handler may be collected.
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// CanExecute command
        /// </summary>
        /// <param name="parameter">parameter if any passed to command</param>
        /// <returns>True if command can be executed, false in all other cases</returns>
        public bool CanExecute(object parameter)
        {
            // The command parameter is ignored by both CanExecute and Execute.
            return this.canExecute == null || this.canExecute();
        }

        /// <summary>
        /// Execute command.
        /// </summary>
        /// <param name="parameter">parameter if any passed to command</param>
        public void Execute(object parameter)
        {
            this.execute();
        }
    }
}
