/*
 * Delegate with the same signature as GraphPortImplode: a content manager sender and a list of
 * model items.
 */
using System.Collections.Generic;
using yWorks.Graph;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.GraphManager
{
    public delegate void GraphPortExplode(YTemplateContentManager sender, List<IModelItem> items);
}
