namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox
{
    using System.Windows;

    /// <summary>
    /// <para>
    /// An interface that represents a code behind that can accept popup dialogs like <see cref="System.Windows.MessageBox"/>.
    /// Intented use is in the context of Get Feedback Pattern through a dialog.
    /// </para>
    /// <para>
    /// It supports basic interaction by receiving feedback from end user and driving it's 
    /// implementation accordingly to the relationship of each result and the required reaction it demands from the implemented object.
    /// </para>
    /// </summary>
    public interface IModalDialogFeedback
    {
        /// <summary>
        /// Receives an annotation from the message box view with the result user selected
        /// so that something can happen in the code behind.
        /// </summary>
        /// <param name="result"></param>
        void Invoked(MessageBoxResult result);
    }
}
