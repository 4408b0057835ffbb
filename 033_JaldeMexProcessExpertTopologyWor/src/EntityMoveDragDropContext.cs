/*
 * Holds the items of one drag-and-drop move: grid entity rows or explorer nodes, depending on
 * which constructor built it, while the other list stays null.
 */
using JaldeMex.ProcessExpert.TopologyWorkArea.Explorer;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.TopologyWorkArea
{
    public class EntityMoveDragDropContext
    {
        public IList<GridEntityViewModel> Items { get; private set; }
        public IList<ExplorerNodeViewModel> NodeItems { get; private set; }

        public EntityMoveDragDropContext(IEnumerable<GridEntityViewModel> items)
        {
            Items = new List<GridEntityViewModel>(items);
        }

        public EntityMoveDragDropContext(IEnumerable<ExplorerNodeViewModel> nodeItems)
        {
            NodeItems = new List<ExplorerNodeViewModel>(nodeItems);
        }
    }
}
