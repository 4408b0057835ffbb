namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System;
    using System.Windows.Input;

    /// <summary>
    /// Offers functionality to integrate <see cref="ToggleStateItem"/> into context, buttons, etc.
    /// </summary>
    public class ToggleItemState : ICommand
    {
        #region Fields
        /// <summary>
        /// The instance to observe.
        /// </summary>
        private readonly ToggleStateItem target;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ToggleItemState"/> class.
        /// </summary>
        /// <param name="target">Target for changes.</param>
        public ToggleItemState(ToggleStateItem target)
        {
            // The target is stored without a null check, so Execute throws when it is null.
            this.target = target;
        }
        #endregion

        #region ICommand Members

        /// <summary>
        /// The command can always be executed.
        /// </summary>
        /// <param name="parameter">Not used.</param>
        /// <returns>Always true.</returns>
        public bool CanExecute(object parameter)
        {
            // Always true, so CanExecuteChanged never needs to fire for availability.
            return true;
        }

        /// <summary>
        /// Implementation of the command interface
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Called when [can execute changed].
        /// </summary>
        protected virtual void OnCanExecuteChanged()
        {
            // Copies the handler so an unsubscribe between the check and the call cannot cause a
            // null call.
            EventHandler handler = CanExecuteChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Executes the command for the observed instance.
        /// </summary>
        /// <param name="parameter">Not used.</param>
        public void Execute(object parameter)
        {
            // The parameter is ignored and each execution toggles the target once.
            target.ToggleItemState();
        }
        #endregion
    }
}
