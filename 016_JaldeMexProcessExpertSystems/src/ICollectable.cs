using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.Systems
{
    /// <summary>
    /// Each ICollectable interface defines a method that can be called remotely. This interface
    /// is used to identify the available collectors. Collectors may contain business specific
    /// code for data collection from table. The input to the collection method is an entity
    /// instance holding search parameters. The output are all collected entity
    /// instances.
    /// </summary>
    public interface ICollectable
    {
        /// <summary>
        /// Collect entity instances.
        /// </summary>
        /// <typeparam name="T">Entity class of requested elements</typeparam>
        /// <returns>All collected entities</returns>
        IEnumerable<T> Collect<T>();
    }
}
