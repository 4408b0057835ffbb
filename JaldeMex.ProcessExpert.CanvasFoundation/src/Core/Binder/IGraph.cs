namespace JaldeMex.ProcessExpert.CanvasFoundation.Core.Binder
{
    using JaldeMex.ProcessExpert.CanvasFoundation.Core.Graph.Events;

    /// <summary>
    /// The view model a graph canvas shows: it pauses and resumes the canvas layout and takes what
    /// is dropped on the canvas.
    /// </summary>
    public interface IGraph
    {
        void PauseLayout(bool membersAffected);

        void ResumeLayout();

        void ExternalRequest(DropGraphEventArgs e);
    }
}
