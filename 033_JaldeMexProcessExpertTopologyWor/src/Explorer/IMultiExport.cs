// Marks the topology explorer items that the multi-target export commands accept.
namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer
{
    /// <summary>
    /// An explorer item whose selection can be exported in one step.
    /// </summary>
    public interface IMultiExport
    {
    }
}
