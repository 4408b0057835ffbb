namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    ///     Represents the possible status of a catalog item.
    /// </summary>
    public enum CatalogItemStatus
    {
        /// <summary>
        ///     Element version matches the base version in usage.
        /// </summary>
        Ok,

        /// <summary>
        ///     Element version matches the child version in catalog.
        /// </summary>
        Exist,

        /// <summary>
        ///     Element version matches the child version in catalog.
        /// </summary>
        ExistTemplate,
        /// <summary>
        ///     An error occured when trying to resolve this element's base
        ///     at least one time.
        /// </summary>
        Conflict
    }
}
