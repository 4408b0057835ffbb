using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.Utilities;

namespace JaldeMex.ProcessExpert.Controls
{
    /// <summary>
    /// The closing notice of a modal dialog: raised when the window hosting the dialog is about to
    /// close; a handler that cancels it keeps the window open.
    /// </summary>
    public partial class BaseModalDialog
    {
        public static readonly RoutedEvent ClosingEvent = EventManager.RegisterRoutedEvent(
            "Closing", RoutingStrategy.Direct, typeof(EventHandler<CancellableRoutedEventArgs>), typeof(BaseModalDialog));

        static BaseModalDialog()
        {
            EventManager.RegisterClassHandler(typeof(BaseModalDialog), LoadedEvent, new RoutedEventHandler(OnDialogLoaded));
        }

        public event EventHandler<CancellableRoutedEventArgs> Closing;

        private static void OnDialogLoaded(object sender, RoutedEventArgs e)
        {
            var dialog = (BaseModalDialog)sender;
            var window = Window.GetWindow(dialog);
            if (window != null)
            {
                window.Closing -= dialog.OnWindowClosing;
                window.Closing += dialog.OnWindowClosing;
            }
        }

        /// <summary>
        /// The dialog's Loaded handler as its XAML names it: hooks the hosting window's closing.
        /// </summary>
        protected void BaseModalDialog_Loaded(object sender, RoutedEventArgs e)
        {
            OnDialogLoaded(sender, e);
        }

        /// <summary>
        /// The dialog's Unloaded handler as its XAML names it: lets go of the hosting window's closing.
        /// </summary>
        protected void BaseModalDialog_Unloaded(object sender, RoutedEventArgs e)
        {
            var window = Window.GetWindow(this);
            if (window != null)
            {
                window.Closing -= this.OnWindowClosing;
            }
        }

        private void OnWindowClosing(object sender, CancelEventArgs e)
        {
            var args = new CancellableRoutedEventArgs(ClosingEvent);
            this.Closing?.Invoke(this, args);
            e.Cancel |= args.Cancel;
        }

        private Button closeButton;

        /// <summary>
        /// The title bar's close button; its click goes to OnCloseButtonClick.
        /// </summary>
        protected Button CloseButton
        {
            get
            {
                if (this.closeButton == null)
                {
                    this.closeButton = new Button { Name = "PART_Close" };
                    this.closeButton.Click += this.OnCloseButtonClick;
                }

                return this.closeButton;
            }
        }
    }
}
