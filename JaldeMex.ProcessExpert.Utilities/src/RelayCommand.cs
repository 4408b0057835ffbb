/*
 * Wraps delegates in WPF commands: RelayCommand runs a parameterless action, and RelayCommand<T>
 * passes the command parameter, converted to T, to its action and predicate. Neither class keeps
 * handlers of its own. CanExecuteChanged is routed to CommandManager.RequerySuggested, so WPF
 * decides when bound controls ask CanExecute again. ClientRelayCommand only forwards both
 * delegates to the parameterless form.
 */
using System;
using System.Windows.Input;

namespace JaldeMex.ProcessExpert.Utilities.MVVM
{
    /// <summary>
    /// A command that runs a delegate, enabled while its predicate holds.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action execute;
        private readonly Func<bool> canExecute;

        public RelayCommand(Action execute) : this(execute, null)
        {
        }

        public RelayCommand(Action execute, Func<bool> canExecute)
        {
            // A null action throws ArgumentNullException here, so Execute never has to check it; a
            // null predicate means the command is always enabled.
            this.execute = execute ?? throw new ArgumentNullException("execute");
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            // WPF raises RequerySuggested when it re-queries command state, such as after input or
            // a focus change, so a predicate whose inputs change elsewhere is not re-checked until
            // then.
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

    /// <summary>
    /// A command that runs a delegate on its parameter, enabled while its predicate holds for it.
    /// </summary>
    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> execute;
        private readonly Predicate<T> canExecute;

        public RelayCommand(Action<T> execute) : this(execute, null)
        {
        }

        public RelayCommand(Action<T> execute, Predicate<T> canExecute)
        {
            this.execute = execute ?? throw new ArgumentNullException("execute");
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return this.canExecute == null || this.canExecute(Cast(parameter));
        }

        public void Execute(object parameter)
        {
            this.execute(Cast(parameter));
        }

        private static T Cast(object parameter)
        {
            // A parameter that is not a T, null included, becomes default(T): for
            // RelayCommand<int>, a string parameter reaches both delegates as 0.
            return parameter is T ? (T)parameter : default(T);
        }
    }
}

namespace JaldeMex.ProcessExpert.Utilities.MVVM
{
    /// <summary>
    /// A relay command a client dialog lists among its actions (the file management buttons).
    /// </summary>
    public class ClientRelayCommand : RelayCommand
    {
        /// <summary>
        /// A null execute throws here as well, through the base constructor.
        /// </summary>
        public ClientRelayCommand(System.Action execute, System.Func<bool> canExecute)
            : base(execute, canExecute)
        {
        }
    }
}
