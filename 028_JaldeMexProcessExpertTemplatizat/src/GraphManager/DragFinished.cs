/*
 * Delegate that takes the sequence of yWorks IModelItem objects when a drag finishes.
 */
using System.Collections.Generic;
using yWorks.Graph;
using System.Collections;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.GraphManager
{
    public delegate void DragFinished(IEnumerable<IModelItem>items);
}
