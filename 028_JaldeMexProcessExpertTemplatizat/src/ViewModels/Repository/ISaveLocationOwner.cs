namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Repository
{
    /// <summary>
    /// The pane that owns a tree of save location nodes (the duplicate-template dialog's or the
    /// repository's); each node tells it when its check changes.
    /// </summary>
    public interface ISaveLocationOwner
    {
        void OnSelectionChange(SaveLocationNodeViewModel node);
    }
}
