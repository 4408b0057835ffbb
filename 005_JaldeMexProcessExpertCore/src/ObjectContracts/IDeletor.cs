namespace JaldeMex.ProcessExpert.Core.ObjectContracts
{
    /// <summary>
    /// Provides delete capability for any type that implements IDeletable.
    /// </summary>
    /// <typeparam name="T">The type to delete.</typeparam>
    public interface IDeletor<in T>
    {
        /// <summary>
        /// Deletes the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        void Delete(T item);

        /// <summary>
        /// Determines whether the specified item can be deleted.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="cannotDeleteReason">The cannot delete reason.</param>
        /// <returns><c>true</c> if the specified item can be deleted; otherwise, <c>false</c>.</returns>
        bool CanDelete(T item, out string cannotDeleteReason);
    }
}
