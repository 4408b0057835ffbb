/*
 * Shows a resizable modal dialog whose result is supplied from outside through Invoked, which
 * stores the MessageBoxResult and closes the dialog. Result then returns that value. CanUserClose
 * gates both the Escape key and the close button. Pressing Return in a bound TextBox first pushes
 * its text to the binding source.
 */
namespace JaldeMex.ProcessExpert.TopologyWorkArea.Controls
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using ProcessExpert.Controls;
    using Resources;
    using ClientEssentials.UIFramework;
    using ClientEssentials.UIFramework.MessageBox;

    public class ModalDialogWithFeedback : BaseModalDialog, IModalDialogFeedback
    {
        /// <summary>
        /// Starts as Cancel, so Result reports Cancel whenever Invoked was never called.
        /// </summary>
        private MessageBoxResult modalDialogWithFeedbackResult = MessageBoxResult.Cancel;

        public ModalDialogWithFeedback()
        {
            this.ResizeMode        = ResizeMode.CanResize;
            this.MaximizeButtonVisibility = Visibility.Visible;
            this.TitleIconVisibility      = Visibility.Visible;

            this.MinWidth = 460;
            this.MinHeight = 280;
            this.Width = 975;
            this.Height = 730;

            // Setting this to false disables both Escape and the close button, leaving Invoked as
            // the only way to close.
            this.CanUserClose = true;

            ////Frame Help manage
            this.ContextualHelpButtonVisibility = Visibility.Visible;

            /////help propagation
            ContextualHelpService.SetIsContextualHelpProvider(this, true);
        }

        public IList<object> AssociatedTargets { get; set; }

        public string CommandHeader { get; set; }

        public bool CanUserClose { get; set; }

        public void Invoked(MessageBoxResult result)
        {
            // The result is stored before base.OnDialogClosed runs, so it is already in place
            // while the dialog closes.
            modalDialogWithFeedbackResult = result;

            base.OnDialogClosed();
        }

        public override void CloseOnEscapePressed()
        {
            if (this.CanUserClose)
            {
                base.CloseOnEscapePressed();
            }
        }

        protected override void OnCloseButtonClick(object sender, RoutedEventArgs e)
        {
            if (this.CanUserClose)
            {
                base.OnCloseButtonClick(sender, e);
            }
        }

        /// <summary>
        /// Manages keys pressed.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // A TextBox Text binding updates on LostFocus by default, so Return writes the current
            // text to the source explicitly before base key handling runs.
            if (e.Key == Key.Return)
            {
                var txtBox = e.OriginalSource as TextBox;

                if (txtBox != null)
                {
                    var expression = txtBox.GetBindingExpression(TextBox.TextProperty);
                    if (expression == null)
                    {
                        // A TextBox without a Text binding returns here, so base.OnPreviewKeyDown
                        // is not called for that Return press.
                        return;
                    }

                    expression.UpdateSource();
                }
            }

            base.OnPreviewKeyDown(e);
        }

        public override MessageBoxResult Result
        {
            get
            {
                return this.modalDialogWithFeedbackResult;
            }
        }
    }
}
