/*
 * Extends ICustomFilteringHandler with a suspendable collection of sort descriptions, a
 * virtual-collection filtering strategy, the column names filtered and sorted on the view model,
 * and three settable mode flags.
 */
using System.Collections.Generic;
using System.ComponentModel;
using JaldeMex.ProcessExpert.ClientEssentials.CustomCollections;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    public interface IItemsController : ICustomFilteringHandler
    {
        SuspendableObservableCollection<SortDescription> SortDescriptions { get; }

        IVirtualCollectionFilteringStrategy VirtualCollectionFilteringStrategy { get; }

        IList<string> FilterAndSortOnViewModelColumns { get; }

        bool UsePlantStructureSorting { get; set; }

        bool ShowEmptyFolder { get; set; }

        bool SearchApplied { get; set; }
    }
}
