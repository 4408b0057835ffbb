/*
 * Declares a contract for objects that expose a read-only TopologyContext through a getter.
 */
namespace JaldeMex.ProcessExpert.TopologyWorkArea.Context
{
    public interface IContextualizedObject
    {
        TopologyContext Context { get; }
    }
}
