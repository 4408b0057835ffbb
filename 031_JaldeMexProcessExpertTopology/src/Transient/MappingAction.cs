namespace JaldeMex.ProcessExpert.Topology.Transient
{
    /// <summary>
    /// Mapping operation that were done after read the backup data.
    /// </summary>
    public enum MappingAction
    {
        /// <summary>
        /// If the mapping was done by adding to mapping context.
        /// </summary>
        Add,

        /// <summary>
        /// If the mapping was done by removing from mapping context.
        /// </summary>
        Remove,

        /// <summary>
        /// If the mapping was done by updating in the mapping context.
        /// </summary>
        Update,

        /// <summary>
        /// If the mapping was done by reordering in the mapping context.
        /// </summary>
        Reorder,
    }
}
