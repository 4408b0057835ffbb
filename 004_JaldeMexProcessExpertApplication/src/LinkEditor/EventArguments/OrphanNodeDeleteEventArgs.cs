using JaldeMex.ProcessExpert.CanvasFoundation.Core.Graph.Events;
using System.Windows;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.EventArguments
{
    /// <summary>
    /// Event arguments for orphan node delete event
    /// </summary>
    public class OrphanNodeDeleteEventArgs : DeleteNodeEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OrphanNodeDeleteEventArgs"/> class.
        /// </summary>
        /// <param name="routedEvent">The routed event (OrphanNodesRemoved) that uses this event arguments.</param>
        /// <param name="sender">The node control that raised the event.</param>
        public OrphanNodeDeleteEventArgs(RoutedEvent routedEvent, CanvasFoundation.Model.YNodeControlBase sender)
            : base(routedEvent, sender)
        {
        }
    }
}
