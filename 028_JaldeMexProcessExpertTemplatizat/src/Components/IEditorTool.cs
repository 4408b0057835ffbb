using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Components
{
    /// <summary>
    ///     Represents a tool that can be use in an editor.
    /// </summary>
    public interface IEditorTool : IEditorComponent, ClientEssentials.UIFramework.Extensions.IGraphicalTool
    {
        /// <summary>
        ///     Gets a value indicating whether this instance can be closed by the editor.
        /// </summary>
        /// <value><c>true</c> if this instance can be closed; otherwise, <c>false</c>.</value>
        bool AllowClose { get; }

        /// <summary>
        ///     Gets a value indicating whether this instance is edit mode only.
        /// </summary>
        /// <value><c>true</c> if this instance must follow all editor mode changes; otherwise, <c>false</c>.</value>
        bool IsOnlyEditMode { get; }

        /// <summary>
        ///     Called when [aggregate updated].
        /// </summary>
        void OnAggregateUpdated();

        /// <summary>
        ///     Called when [editor close].
        /// </summary>
        void OnEditorClose();
    }
}
