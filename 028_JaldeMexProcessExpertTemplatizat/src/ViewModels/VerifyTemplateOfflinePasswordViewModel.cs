/*
 * Adapts the offline password check to template applications by overriding hooks of
 * VerifyOfflinePasswordViewModel. It supplies fixed prompt text and builds a
 * VerifyTemplateOfflinePassword command that carries the model and the entered password. It
 * reports errors in a blocking message box and returns a fixed help context.
 */
#pragma warning disable 1591

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.CommonResources.Resources;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.Templatization.Commands;
    using System;
    using System.Globalization;
    using System.Windows;
    ///<summary>
    /// This ViewModel will be used for verifying the offline password.
    ///</summary>
    public class VerifyTemplateOfflinePasswordViewModel : VerifyOfflinePasswordViewModel
    {
        ///<summary>
        /// Gets the VerifyPasswordMessage.
        ///</summary>
        public override String VerifyPasswordMessage
        {
            get
            {
                return "Enter the password used to protect Template Application.";
            }
        }

        public VerifyTemplateOfflinePasswordViewModel(Object model, IViewFrame frame)
            : base(model, frame)
        {
        }

        protected override void ShowErrorDialog(string errorMessage)
        {
            // Blocks all frames and uses a "Global Templates: <verify password text>" title, a
            // Hand icon and a single OK button.
            ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                this.Frame,
                errorMessage,
                string.Format(CultureInfo.CurrentUICulture, "{0}: {1}", "Global Templates", TextResources.VerifyPassword),
                "IxLibrary",
                MessageBoxButton.OK,
                MessageBoxImage.Hand,
                MessageBoxResult.OK);
        }

        ///<summary>
        /// Return command info object for verify password.
        ///</summary>
        ///<returns>Command info Object</returns>
        protected override CommandInfo GetValidationCommand()
        {
            // Each call builds a new command holding the password as entered at that moment.
            return new VerifyTemplateOfflinePassword { Target = this.Model, Password = this.VerifyPassword };
        }

        public override HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // The help key is fixed, so every item and invoke context resolves to the same topic.
            return new HelpContext("GT.ManagePassword", false);
        }
    }
}
