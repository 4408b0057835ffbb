using JaldeMex.ProcessExpert.CanvasFoundation.GraphManagers;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.GraphManager
{
    /// <summary>
    /// Position manager of the template editor's graph; all behaviour comes from PositionManagerBase.
    /// </summary>
    public class YTemplatePositionManager : PositionManagerBase
    {
        public YTemplatePositionManager(YBaseGraph graph) : base(graph) { }
    }
}
