namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox
{
    /// <summary>
    /// Represents the modal status of the current modal dialog.
    /// </summary>
    public enum ModalDialogBlockingMode
    {
        /// <summary>
        /// The message box's span is all over the window, not allowing any additional user interaction whatsoever.
        /// </summary>
        /// <remarks>
        /// This is the <see cref="ModalDialog"/> default status.
        /// </remarks>
        BlockingAll,

        /// <summary>
        /// By setting the modal dialog to span only to the context of its owner frame, it allows the user to switch to 
        /// other open frames in a multiview scenario.
        /// 
        /// </summary>
        BlockingOnlyOwnerFrame
    }
}
