/*
 * Resizable modal dialog that reports a MessageBoxResult chosen by its content. Escape and the
 * close button do not close it directly. They raise the bubbling DialogCancel routed event, which
 * the DialogCancelCommand behavior links to the data context's CancelCommand through a binding set
 * in the constructor. The dialog closes when Invoked stores a result and calls OnDialogClosed, and
 * until then Result reads Cancel.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using JaldeMex.ProcessExpert.Controls;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.Utilities.MVVM.EventBehaviors;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Themes
{
    public class ModalDialogWithFeedback : BaseModalDialog, IModalDialogFeedback
    {
        public static readonly RoutedEvent DialogCancelEvent = EventManager.RegisterRoutedEvent("DialogCancel", RoutingStrategy.Bubble, typeof(RoutedEvent), typeof(ModalDialogWithFeedback));

        /// <summary>
        /// Attached command property built by EventBehaviorFactory for DialogCancelEvent;
        /// SetDialogCancelCommand and GetDialogCancelCommand below are its accessor pair.
        /// </summary>
        public static readonly DependencyProperty DialogCancelCommand = EventBehaviorFactory.CreateCommandExecutionEventBehavior(DialogCancelEvent, "DialogCancelCommand", typeof(ModalDialogWithFeedback));

        /// <summary>
        /// Starts as Cancel, so a dialog that closes before Invoked runs reports Cancel.
        /// </summary>
        private MessageBoxResult modalDialogWithFeedbackResult = MessageBoxResult.Cancel;

        public ModalDialogWithFeedback()
        {
            ResizeMode = ResizeMode.CanResize;
            MaximizeButtonVisibility = Visibility.Visible;
            TitleIconVisibility = Visibility.Visible;
            MinWidth = 460;
            MinHeight = 280;
            Width = 590;
            Height = 370;
            CanUserClose = true;
            ContextualHelpService.SetIsContextualHelpProvider(this, true);
            // A OneWay binding with no Source resolves CancelCommand against the DataContext and
            // is re-evaluated when the DataContext changes.
            SetBinding(DialogCancelCommand, new Binding("CancelCommand") { Mode = BindingMode.OneWay });
        }

        public event RoutedEventHandler DialogCancel
        {
            add { AddHandler(DialogCancelEvent, value); }
            remove { RemoveHandler(DialogCancelEvent, value); }
        }

        public IList<object> AssociatedTargets { get; set; }

        public string CommandHeader { get; set; }
        public bool CanUserClose { get; set; }

        public static void SetDialogCancelCommand(DependencyObject dependency, ICommand value)
        {
            dependency.SetValue(DialogCancelCommand, value);
        }

        /// <summary>
        /// Helper for getting <see cref="DialogCancelCommand"/> from <paramref name="dependency"/>
        /// </summary>
        /// <param name="dependency"><see cref="DependencyObject"/> to read <see cref="DialogCancelCommand"/> from</param>
        /// <returns>DialogCancelCommand property value</returns>
        public static ICommand GetDialogCancelCommand(DependencyObject dependency)
        {
            return dependency.GetValue(DialogCancelCommand) as ICommand;
        }

        public override MessageBoxResult Result
        {
            get
            {
                return modalDialogWithFeedbackResult;
            }
        }

        /// <summary>
        /// Content calls this to finish the dialog. The result is stored before OnDialogClosed, so
        /// Result already holds it while the dialog closes.
        /// </summary>
        public void Invoked(MessageBoxResult result)
        {
            modalDialogWithFeedbackResult = result;
            OnDialogClosed();
        }

        public override void CloseOnEscapePressed()
        {
            RaiseEvent(new RoutedEventArgs(DialogCancelEvent));
        }

        protected override void OnCloseButtonClick(object sender, RoutedEventArgs e)
        {
            RaiseEvent(new RoutedEventArgs(DialogCancelEvent));
        }

        /// <summary>
        /// Pressing Return inside a bound TextBox pushes its text to the source first, because
        /// TextBox.Text by default updates its source only on lost focus, so whatever handles
        /// Return afterwards sees the typed value. When the TextBox has no Text binding, the method
        /// returns without calling base, so base key handling is skipped for that key press.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                TextBox textBox = e.OriginalSource as TextBox;
                if (textBox != null)
                {
                    var binding = textBox.GetBindingExpression(TextBox.TextProperty);
                    if (binding == null)
                    {
                        return;
                    }

                    binding.UpdateSource();
                }
            }

            base.OnPreviewKeyDown(e);
        }
    }
}
