/*
 * Wraps an action and an optional predicate as a WPF ICommand, so a view model can expose methods
 * to bound controls. Execute and CanExecute ignore their parameter, and a null predicate means the
 * command can always run. CanExecuteChanged handlers are attached to
 * CommandManager.RequerySuggested, so WPF re-queries on its own input events.
 */
namespace JaldeMex.ProcessExpert.Dashboard
{
    using System;
    using System.Windows.Input;

    /// <summary>
    /// A command whose sole purpose is to relay its functionality to other objects by invoking delegates
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action execute;
        private readonly Func<bool> canExecute;

        public RelayCommand(Action execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Action execute, Func<bool> canExecute)
        {
            // A null action is rejected here, so Execute needs no check.
            if (execute == null)
            {
                throw new ArgumentNullException("execute");
            }

            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return this.canExecute == null || this.canExecute();
        }

        public void Execute(object parameter)
        {
            this.execute();
        }
    }
}
