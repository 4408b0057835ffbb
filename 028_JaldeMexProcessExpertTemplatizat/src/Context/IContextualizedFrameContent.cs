/*
 * Frame content that carries a context and adds a search state, a search tool, access to a tools
 * instance, selection or opening of a graphical tool, and focusing.
 */
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Components;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Context
{
    public interface IContextualizedFrameContent : IContextualizedObject
    {
        bool IsSearching { get; set; }
        ViewModels.SearchViewModel SearchTool { get; }

        Tools GetToolsInstance();

        void SelectOrOpenTool(ClientEssentials.UIFramework.Extensions.IGraphicalTool tool);

        /// <summary>
        /// Focus takes a params array, so callers may pass zero or more arguments of any type.
        /// </summary>
        void Focus(params object[] parameters);
    }
}
