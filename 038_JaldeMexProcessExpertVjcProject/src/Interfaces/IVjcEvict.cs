using JaldeMex.ProcessExpert.Vjc.Project.Helpers;

namespace JaldeMex.ProcessExpert.Vjc.Project.Interfaces
{
    /// <summary>
    /// Inferface for Vjc Evict functionality
    /// </summary>
    public interface IVjcEvict
    {
        /// <summary>
        /// Applies eviction for the given batch of updates.
        /// </summary>
        void Evict(VjcBulkUpdate updates);
    }
}
