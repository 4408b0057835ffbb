/*
 * A tool with settable name, description and visibility, run by Start with a sender and any number
 * of extra arguments.
 */
namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Editor.Resources
{
    /// <summary>
    /// Gets ToolResource name
    /// </summary>
    public interface IToolResource
    {
        string ToolName { get; set; }

        string ToolDescription { get; set; }

        bool ToolIsVisible { get; set; }

        void Start(object sender, params object[] e);
    }
}
