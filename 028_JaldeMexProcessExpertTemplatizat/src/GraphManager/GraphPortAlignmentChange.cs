/*
 * Delegate that passes a YTemplateContentManager sender and a concrete List of yWorks model items.
 */
using System.Collections.Generic;
using yWorks.Graph;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.GraphManager
{
    public delegate void GraphPortAlignmentChange(YTemplateContentManager sender, List<IModelItem> items);
}
