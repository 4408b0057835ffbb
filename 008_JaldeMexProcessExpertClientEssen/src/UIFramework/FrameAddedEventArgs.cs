using System;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Provides an event arg for the FrameAdded event.
    /// </summary>
    public class FrameAddedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the frame that is being added.
        /// </summary>
        public IViewFrame Frame { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="FrameAddedEventArgs"/> class.
        /// </summary>
        /// <param name="frame">The Frame being added.</param>
        public FrameAddedEventArgs(IViewFrame frame)
        {
            // Stores the frame as given; null is not rejected.
            Frame = frame;
        }
    }
}
