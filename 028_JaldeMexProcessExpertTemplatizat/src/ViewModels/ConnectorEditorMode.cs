using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// The editor modes the connector commands compare the editor's mode with. All is the mode in
    /// which the editor shows every connector without editing them: the read-only mode.
    /// </summary>
    public static class ConnectorEditorMode
    {
        public const EditorMode All = EditorMode.ReadOnly;
    }
}
