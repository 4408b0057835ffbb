namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts
{
    /// <summary>
    ///     Represents a class that can receive editor events
    /// </summary>
    public interface IEditorComponent
    {
        /// <summary>
        /// Called when [editor mode change].
        /// </summary>
        void OnEditorModeChange();
    }
}
