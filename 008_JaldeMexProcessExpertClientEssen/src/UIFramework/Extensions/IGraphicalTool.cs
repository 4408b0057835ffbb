/*
 * Extends IBaseTool with visibility, selection, an editor startup hook with a read-only completion
 * flag, and a read-only GraphicalToolModes presentation mode.
 */
namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions
{
    public interface IGraphicalTool : IBaseTool
    {
        bool ToolIsVisible { get; set; }

        bool IsToolSelected { get; set; }

        bool IsStartupComplete { get; }

        void OnEditorStartup();
  
        GraphicalToolModes Mode { get; }
    }
}
