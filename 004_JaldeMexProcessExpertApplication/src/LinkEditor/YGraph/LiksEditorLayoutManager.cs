/*
 * Gives the link editor graph the base layout behaviour unchanged, passing the graph straight to
 * LayoutManagerBase.
 */
using JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.Views;
using JaldeMex.ProcessExpert.CanvasFoundation.GraphManagers;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.YGraph
{
    public class LiksEditorLayoutManager : LayoutManagerBase
    {
        public LiksEditorLayoutManager(BaseLinkEditorGraph graph) : base(graph) { }
    }
}
