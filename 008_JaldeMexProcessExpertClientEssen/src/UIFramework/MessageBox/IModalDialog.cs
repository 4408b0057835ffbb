namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox
{
    using System;
    using System.Windows;

    /// <summary>
    /// <para>Represents a modal dialog.</para>
    /// <para>
    ///     Many of the members associated with the operation of this modal dialog
    ///     are mimetics from the WPF Window class.
    /// </para>
    /// </summary>
    public interface IModalDialog
    {
        /// <summary>
        /// Gets the result.
        /// </summary>
        MessageBoxResult Result { get; }

        /// <summary>
        /// Gets or sets the owner window.
        /// </summary>
        Window OwnerWindow { get; set; }

        /// <summary>
        /// Get the mode used to block the current modal dialog.
        /// </summary>
        ModalDialogBlockingMode BlockingMode { get; set; }

        /// <summary>
        /// Gets the min width.
        /// </summary>
        double MinDialogWidth { get; }

        /// <summary>
        /// Gets the min height.
        /// </summary>
        double MinDialogHeight { get; }

        /// <summary>
        /// Raised after the dialog closes, once Result is set.
        /// </summary>
        event EventHandler Closed;

        /// <summary>
        /// Raised before the dialog closes. A handler may cancel it.
        /// </summary>
        event EventHandler<Utilities.CancellableRoutedEventArgs> Closing;

        /// <summary>
        /// Closes this modal dialog while sending an automatic No Result for its caller view.
        /// </summary>
        void Close();

        /// <summary>
        /// When a view listens to the message box popped up for feedback being closed it
        /// sits on the execution queue waiting. When all is done, we can forfce the message
        /// dialog to close without sending No Result.
        /// </summary>
        bool CloseDialog { get; set; }

        /// <summary>
        /// foramts the message box in Window Mode if set to true
        /// </summary>
        bool IsWindowMode { get; set; }

        /// <summary>
        /// Gets the Moda Dialog's title to show in the closing animation.
        /// </summary>
        string Title { get; }

        /// <summary>
        /// Resize behavior, with the same meaning as WPF's Window.ResizeMode.
        /// </summary>
        ResizeMode ResizeMode { get; }
    }
}
