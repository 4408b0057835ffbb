namespace JaldeMex.ProcessExpert.Instantiation
{
    /// <summary>
    /// Defines how instance identifiers are calculated.
    /// </summary>
    public interface IInstanceNamingRule
    {
        /// <summary>
        /// Calculate instance identifier.
        /// </summary>
        /// <param name="instance">Instance reference.</param>
        /// <returns>Calculated identifier..</returns>
        string CalculateInstanceIdentifier(Instance instance);

        /// <summary>
        /// Calculate instance identifier.
        /// </summary>
        /// <param name="parent">parent.<see cref="Folder"/>.</param>
        /// <param name="name">name of new instance.</param>
        /// <returns>instance identifier.</returns>
        string CalculateInstanceIdentifier(Folder parent, string name);
    }
}
