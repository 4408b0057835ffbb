/*
 * WPF command that asks its ToggleStateItem to close through TryClose and ignores the command
 * parameter.
 */
using System;
using System.Windows.Input;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    public class CloseToggleStateItem : ICommand
    {
        private readonly ToggleStateItem target;

        public CloseToggleStateItem(ToggleStateItem target)
        {
            this.target = target;
        }

        public bool CanExecute(object parameter)
        {
            // Always enabled, so CanExecuteChanged is raised only when a subclass calls
            // OnCanExecuteChanged.
            return true;
        }

        public event EventHandler CanExecuteChanged;

        protected virtual void OnCanExecuteChanged()
        {
            var handler = CanExecuteChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public void Execute(object parameter)
        {
            target.TryClose();
        }
    }
}
