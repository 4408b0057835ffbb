/*
 * A resizable modal dialog with maximize, title icon and contextual help turned on, opening at 975
 * by 730 with a floor of 460 by 280. Its Result starts as Cancel and changes only when a client
 * calls Invoked, which stores the value and then closes the dialog through OnDialogClosed.
 * Pressing Return inside a text box whose Text is bound first pushes the text to its binding
 * source, so the typed value is committed even when Return triggers an action before focus leaves
 * the box.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.Controls;


namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    public class ModalDialogWithFeedback : BaseModalDialog, IModalDialogFeedback, ICommonDialog
    {
        public IList<object> AssociatedTargets { get; set; }

        public string CommandHeader { get; set; }
      
        public ModalDialogWithFeedback()
        {
            ResizeMode = ResizeMode.CanResize;
            MaximizeButtonVisibility = Visibility.Visible;
            TitleIconVisibility = Visibility.Visible;
            ContextualHelpButtonVisibility = Visibility.Visible;
            ContextualHelpService.SetIsContextualHelpProvider(this, true);
            MinWidth = 460;
            MinHeight = 280;
            Width = 975;
            Height = 730;
        }

        private MessageBoxResult modalDialogWithFeedbackResult = MessageBoxResult.Cancel;
        public override MessageBoxResult Result { get { return modalDialogWithFeedbackResult; } }


        #region IModalDialogFeedback Members

        /// <summary>
        /// Allows the ModalDialog clients to set the result value.
        /// </summary>
        public void Invoked(MessageBoxResult result)
        {
            modalDialogWithFeedbackResult = result;
            OnDialogClosed();
        }

        #endregion

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                var textBox = e.OriginalSource as TextBox;

                if (textBox != null)
                {
                    var updateSource = textBox.GetBindingExpression(TextBox.TextProperty);

                    // When Text has no binding the method returns here, so the base handler is
                    // skipped for this key.
                    if (updateSource == null) return;
                    updateSource.UpdateSource();
                }
            }
            base.OnPreviewKeyDown(e);
        }
    }
}
