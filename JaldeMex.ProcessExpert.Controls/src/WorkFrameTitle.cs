using System.Windows.Controls;

namespace JaldeMex.ProcessExpert.Controls
{
    /// <summary>
    /// The title bar at the top of a work frame's view.
    /// </summary>
    public class WorkFrameTitle : ContentControl
    {
    }
}
