namespace JaldeMex.ProcessExpert.Core.ObjectContracts
{
    /// <summary>
    /// Provides methods to add or remove child to any implementer object
    /// </summary>
    public interface IGroupingObject
    {
        /// <summary>
        /// Adds the children.
        /// </summary>
        /// <param name="child">The child.</param>
        void AddChildren(IGroupable child);

        /// <summary>
        /// Removes the children.
        /// </summary>
        /// <param name="child">The child.</param>
        void RemoveChildren(IGroupable child);
    }
}
