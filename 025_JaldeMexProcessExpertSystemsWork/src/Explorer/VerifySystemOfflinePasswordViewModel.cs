namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer
{
    using System.Globalization;
    using System.Windows;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.CommonResources.Resources;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.Systems;
    using JaldeMex.ProcessExpert.Systems.Queries;
    using JaldeMex.ProcessExpert.SystemsWorkArea.Source.Resources;

    /// <summary>
    /// Verify system offline password view model.
    /// </summary>
    public class VerifySystemOfflinePasswordViewModel : VerifyOfflinePasswordViewModel
    {
        /// <summary>
        /// Gets a value indicating prompt message if password is empty.
        /// </summary>
        public override string VerifyPasswordMessage
        {
            get
            {
                // This prompt is shown when the password box is left empty.
                return SystemsTextResources.VerifyPasswordMessage;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether clear password is selected option for manage password.
        /// </summary>
        public bool IsClearPassword { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="VerifySystemOfflinePasswordViewModel"/> class.
        /// </summary>
        /// <param name="model">View model of model.</param>
        /// <param name="frame">View frame.</param>
        public VerifySystemOfflinePasswordViewModel(object model, IViewFrame frame)
            : base(model, frame)
        {
        }

        /// <summary>
        /// Gets the specified command.
        /// </summary>
        /// <returns>Returns the specified command.</returns>
        protected override CommandInfo GetValidationCommand()
        {
            // VerifyForClearPassword tells the verify query whether the check precedes a clear
            // rather than a change, so IsClearPassword must be set before validation runs.
            return new VerifySystemOfflinePassword
            {
                Target = this.Model,
                Password = this.VerifyPassword,
                VerifyForClearPassword = this.IsClearPassword
            };
        }

        /// <summary>
        /// Shows the error dialog.
        /// </summary>
        /// <param name="errorMessage">The error message to be display in dialog.</param>
        protected override void ShowErrorDialog(string errorMessage)
        {
            // The title reads "identifier: Verify password", and the identifier is left empty when
            // the model is not a PeSystem.
            ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(this.Frame, errorMessage, string.Format(CultureInfo.CurrentUICulture, "{0}: {1}", (this.Model as PeSystem) != null ? (this.Model as PeSystem).Identifier : string.Empty, TextResources.VerifyPassword), "IxSystem", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        /// <summary>
        /// Gets the contextual help data.
        /// Override to provide help context data specific to the word area.
        /// </summary>
        /// <param name="item">The item header for which help will be displayed.</param>
        /// <param name="invokeContext">The context to which the help belongs to.</param>
        /// <returns>Returns instance of help context.</returns>
        public override HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return new HelpContext("SE.ManagePassword");
        }
    }
}
