namespace JaldeMex.ProcessExpert.Dashboard.Authentication.ViewModels
{
    using System;
    using System.Globalization;
    using System.Windows.Input;
    using JaldeMex.ProcessExpert.Branding;
    using JaldeMex.ProcessExpert.Utilities;
    using JaldeMex.ProcessExpert.Utilities.MVVM;

    /// <summary>
    /// The view model for the error message dialog.
    /// </summary>
    public class ErrorMessageViewModel : BaseViewModel
    {
        #region private members

        /// <summary>
        /// The closing command
        /// </summary>
        private RelayCommand closingCommand;

        #endregion

        #region public properties

        /// <summary>
        /// Gets or sets the title
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets the closing command.
        /// </summary>
        public ICommand ClosingCommand
        {
            get
            {
                // The command is created on first access and the same instance is returned
                // afterwards.
                return this.closingCommand ?? (this.closingCommand = new RelayCommand(this.ClosingCommandExecute));
            }
        }

        /// <summary>
        /// Gets or sets the error message
        /// </summary>
        public string ErrorMessage { get; set; }

        #endregion

        public ErrorMessageViewModel()
        {
            // The window title is filled from the product name even when that name is empty.
            this.Title = string.Format(CultureInfo.CurrentCulture, HDCSResources.SystemServerWindowTitle, BrandingResourceMapper.ProductName);
            // An empty product name points to a broken install; otherwise the dialog assumes the
            // cause is a console instance already running.
            if (string.IsNullOrEmpty(BrandingResourceMapper.ProductName))
            {
                this.ErrorMessage = string.Format(CultureInfo.InvariantCulture, "Could not retrieve the product name for the installed product. Please re-install the product to proceed.");
            }
            else
            {
                this.ErrorMessage = string.Format(CultureInfo.InvariantCulture, "The system server console is already open in the current or another user session on this computer. Only one instance can be open per computer.");
            }
        }

        #region events

        /// <summary>
        /// close event
        /// </summary>
        public event EventHandler CloseEventHandler;

        #endregion

        #region methods

        /// <summary>
        /// The closing command execution logic
        /// </summary>
        private void ClosingCommandExecute()
        {
            this.OnCloseWindow();
        }

        /// <summary>
        /// Triggers the close event
        /// </summary>
        protected void OnCloseWindow()
        {
            if (this.CloseEventHandler != null)
            {
                // Raised with null event args; the view closes the window on this event.
                this.CloseEventHandler(this, null);
            }
        }

        #endregion
    }
}
