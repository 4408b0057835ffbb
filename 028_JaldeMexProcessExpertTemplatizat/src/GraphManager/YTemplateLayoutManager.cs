using JaldeMex.ProcessExpert.CanvasFoundation.GraphManagers;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.GraphManager
{
    /// <summary>
    /// Layout manager of the template editor's graph; all behaviour comes from LayoutManagerBase.
    /// </summary>
    public class YTemplateLayoutManager : LayoutManagerBase
    {
        public YTemplateLayoutManager(YBaseGraph graph) : base(graph) { }
    }
}
