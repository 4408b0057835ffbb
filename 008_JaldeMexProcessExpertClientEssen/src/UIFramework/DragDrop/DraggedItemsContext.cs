using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.DragDrop
{
    /// <summary>
    /// Dragged items context.
    /// </summary>
    public class DraggedItemsContext
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DraggedItemsContext" /> class.
        /// </summary>
        /// <param name="items">Items associated to this dragging context.</param>
        public DraggedItemsContext(IList<object> items)
        {
            // The list is wrapped, not copied, so changes made to the source list by its owner
            // still show through Items. A null list throws here.
            this.Items = new ReadOnlyCollection<object>(items);
        }

        /// <summary>
        /// Gets or sets the specific UI context of the dragged element.
        /// </summary>
        public string UiContext { get; set; }

        /// <summary>
        /// Gets the dragged items.
        /// </summary>
        public ReadOnlyCollection<object> Items { get;  private set; }
    }
}
