using System.Collections.Generic;
using JaldeMex.ProcessExpert.CanvasFoundation.GraphManagers;
using yWorks.Graph;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.GraphManager
{
    /// <summary>
    /// Raised by a content manager once it has added graph items (ports, nodes) of its own.
    /// </summary>
    public delegate void GraphItemsCreated(IContentManager sender, List<IModelItem> items);
}
