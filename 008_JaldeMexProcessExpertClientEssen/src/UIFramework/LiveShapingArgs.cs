namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System.Collections.Generic;

    /// <summary>
    /// Event Args for Live Shaping events <see cref="IViewFrame.ApplyLiveShaping(LiveShapingArgs)" />
    /// </summary>
    public class LiveShapingArgs
    {
        /// <summary>
        /// Gets the list of items.
        /// </summary>
        /// <value>The items.</value>
        public IList<ILazyItemViewModel> Items { get; private set; }

        /// <summary>
        /// Gets the name of the property that was changed to trigger the live shaping.
        /// </summary>
        /// <value>
        /// The name of the property.
        /// </value>
        public string PropertyName { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="LiveShapingArgs" /> class.
        /// </summary>
        /// <param name="items">The items.</param>
        public LiveShapingArgs(IList<ILazyItemViewModel> items)
            : this(items, string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LiveShapingArgs" /> class.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <param name="propertyName">Name of the property.</param>
        public LiveShapingArgs(IList<ILazyItemViewModel> items, string propertyName)
        {
            // Items are stored by reference, and the single-argument constructor passes an empty
            // property name rather than null.
            this.Items = items;
            this.PropertyName = propertyName;
        }
    }
}
