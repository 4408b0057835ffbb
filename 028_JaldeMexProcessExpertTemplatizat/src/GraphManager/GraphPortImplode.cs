/*
 * Delegate that mirrors GraphPortExplode, taking a content manager sender and a list of model
 * items.
 */
using System.Collections.Generic;
using yWorks.Graph;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.GraphManager
{
    public delegate void GraphPortImplode(YTemplateContentManager sender, List<IModelItem> items);
}
