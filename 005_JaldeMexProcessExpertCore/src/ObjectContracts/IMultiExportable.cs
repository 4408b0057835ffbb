namespace JaldeMex.ProcessExpert.Core.ObjectContracts
{
    using Data.Externalization;
    using System.Collections.Generic;

    /// <summary>
    /// Provides methods to perfrom export operation on multiple instances or specific instance
    /// </summary>
    public interface IMultiExportable : IExportable
    {
        /// <summary>
        /// Adds the exportables.
        /// </summary>
        /// <param name="exportable">The exportable.</param>
        /// <param name="writer">The writer.</param>
        /// <param name="addParent">if set to <c>true</c> [add parent].</param>
        void AddExportables(IExportable exportable,SimpleFormatter writer, bool addParent = false);

        /// <summary>
        /// Adds the exportables.
        /// </summary>
        /// <param name="exportable">The exportable.</param>
        /// <param name="writer">The writer.</param>
        /// <param name="selectedItems">The selected items.</param>
        /// <param name="addParent">if set to <c>true</c> [add parent].</param>
        void AddExportables(IExportable exportable, SimpleFormatter writer, IList<object> selectedItems, bool addParent = false);

        /// <summary>
        /// Implement to specify which types of sub-items are in scope of export and should be added to the
        /// csv file as rows.
        /// <example> Example of call overrides for a IO:
        /// <code>
        /// if (instance is IndexedObject)
        ///     writer.AddExportables(writer);
        /// if (instance is BindableObject)
        ///     writer.AddExportables(writer, false);
        /// </code>
        /// </example>
        /// </summary>
        /// <param name="exportable">The exportable item in context.</param>
        /// <param name="writer">The CSV content writer.</param>
        /// <param name="addParent">if set to <c>true</c> the exportable should not be added, because it already has been added by parent.</param>
        void AddExportables(IExportable exportable, CsvFormatter writer, bool addParent = true);
    }
}
