using System;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.Utilities.Filtering;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// View model interface that can serve as a perspective main content container.
    /// </summary>
    public interface IMainController : IItemsController, ICustomFilteringHandler
    {
        /// <summary>
        /// Gets the root of the main tree.
        /// </summary>
        ILazyParentViewModel TreeRoot { get; }

        /// <summary>
        /// Gets the default filters to be used by this controller.
        /// </summary>
        IList<FilterItem> DefaultFilters { get; }

        /// <summary>
        /// Gets the default filters runner.
        /// </summary>
        Func<object, bool> DefaultFiltersRunner { get; }
    }
}
