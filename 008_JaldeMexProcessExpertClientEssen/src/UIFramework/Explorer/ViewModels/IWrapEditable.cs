/*
 * Two progress flags for a wrap editor, plus a handler for a frame that is closing.
 */
namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels
{
    using JaldeMex.ProcessExpert.Utilities;

    public interface IWrapEditable
    {
        bool IsWrapEditorOpenInProgress { get; set; }

        bool IsWrapWindowExtracted { get; set; }

        /// <summary>
        /// The signature matches IViewFrame.Closing, an EventHandler of CancellableEventArgs, so it
        /// can be subscribed directly.
        /// </summary>
        void OnFrameClosing(object sender, CancellableEventArgs cancellableEventArgs);
    }
}
