namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System.Collections.Generic;

    /// <summary>
    /// Interface for selectable item container
    /// </summary>
    public interface ISelectableItemContainer
    {
        /// <summary>
        /// Gets a value indicating whether select all was used to select records.
        /// </summary>
        /// <value>
        /// Expectation is that the value is <c>true</c> only when select all button in the UI is clicked.
        /// </value>
        bool SelectAllMode { get; set; }

        /// <summary>
        /// Gets a value indicating whether the items were loaded 
        /// explicitly by the user through select all
        /// </summary>
        /// <value>
        /// Expectation is that the value is set to <c>false</c> in case of lazy loading only when select all button is clicked.
        /// </value>
        bool DiscardSelectAllMode { get; set; }

        /// <summary>
        /// Excludeds the items.
        /// </summary>
        /// <returns>The list of excluded items</returns>
        IList<ISelectableItem> ExcludedItems();

        /// <summary>
        /// Filtereds the items.
        /// </summary>
        /// <returns>The list of filtered items</returns>
        IList<ISelectableItem> FilteredItems();
    }
}
