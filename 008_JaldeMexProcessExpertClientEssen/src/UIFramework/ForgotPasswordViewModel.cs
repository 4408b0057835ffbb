using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using JaldeMex.ProcessExpert.Utilities.WPF;
using System.Windows;
using System.Diagnostics.CodeAnalysis;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// View model for the forgot-password dialog; it shows a recovery code, copies it to the
    /// clipboard and supplies its own contextual help key.
    /// </summary>
    public class ForgotPasswordViewModel : ViewModelBase, IContextualHelpProvider
    {
        /// <summary>
        /// Created on first read of CopyCommand and then reused, so every binding gets the same
        /// command instance.
        /// </summary>
        private RelayCommand copyCommand;
        #region Bindable Properties
        /// <summary>
        /// Backing field for AuthenticationCodeValue.
        /// </summary>
        private string authenticationCodeValue;

        [RaisePropertyChanged]
        public string AuthenticationCodeValue
        {
            get
            {
                return this.authenticationCodeValue;
            }

            set
            {
                // Notification is raised only when the value actually changes, so setting the same
                // code again does not refresh bindings.
                if (this.authenticationCodeValue != value)
                {
                    this.authenticationCodeValue = value;
                    this.RaiseViewModelPropertyChanged("AuthenticationCodeValue");
                }
            }
        }
        #endregion

        #region Implementation of IContextualHelp
        /// <summary>
        /// The contextual help key
        /// </summary>
        private string helpKey;
        #endregion

        #region Commands

        #region Copy Command
        /// <summary>
        /// Gets the copy command.
        /// </summary>
        /// <value>The copy command.</value>
        public RelayCommand CopyCommand
        {
            get
            {
                // Lazy creation: the first get builds the command and later gets return that same
                // object.
                this.copyCommand = this.copyCommand ?? new RelayCommand(this.CopyButtonClicked);
                return this.copyCommand;
            }
        }

        /// <summary>
        /// Copies the authentication code to the clipboard.
        /// </summary>
        private void CopyButtonClicked()
        {
            // Copies whatever code is held at click time into the clipboard as text.
            System.Windows.Clipboard.SetText(this.AuthenticationCodeValue);
        }
        #endregion

        #endregion

        #region Contructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ForgotPasswordViewModel"/> class.
        /// </summary>
        public ForgotPasswordViewModel()
            : base(null)
        {
            // Default help key; SetContextualHelpkey can replace it before help is requested.
            this.helpKey = "ForgotPassword";
        }
        #endregion


        /// <summary>
        /// Gets the help context.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="invokeContext">The invoke context.</param>
        /// <returns>Help context based on the specified item</returns>
        public virtual HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Each call builds a new HelpContext, which reads the mapping files again for the
            // current key; item and invokeContext play no part.
            return new HelpContext(this.helpKey);
        }

        /// <summary>
        /// Determines whether this instance can handle the specified contextual help data.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="invokeContext">The invoke context.</param>
        /// <returns>
        ///   <c>true</c> if this instance can handle the specified item; otherwise, <c>false</c>.
        /// </returns>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // This provider accepts every help request, whatever the item or context.
            return true;
        }

        /// <summary>
        /// Sets the contextual help key.
        /// </summary>
        /// <param name="key">The key.</param>
        public void SetContextualHelpkey(string key)
        {
            // Changes the key used by later GetHelpContext calls; contexts already built keep the
            // old key.
            this.helpKey = key;
        }
    }
}
