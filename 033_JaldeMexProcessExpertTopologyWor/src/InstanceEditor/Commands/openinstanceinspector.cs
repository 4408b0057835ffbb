/*
 * Declares OpenInstanceInspector as a class with no members or behavior.
 */
namespace JaldeMex.ProcessExpert.TopologyWorkArea.InstanceEditor.Commands
{
    public class OpenInstanceInspector
    {
    }
}
