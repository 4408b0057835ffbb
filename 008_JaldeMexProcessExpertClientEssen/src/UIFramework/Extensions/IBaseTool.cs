/*
 * Smallest tool contract: a name, a description, and Start, which receives the view frame along
 * with a sender and extra arguments.
 */
namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions
{
    public interface IBaseTool
    {
        string ToolName { get; set; }

        string ToolDescription { get; set; }

        void Start(object sender, IViewFrame frame, params object[] e);
    }
}
