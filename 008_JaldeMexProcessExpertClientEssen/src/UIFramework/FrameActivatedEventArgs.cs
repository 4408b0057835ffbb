using System;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Provides an event arg for the Frame Activated event.
    /// </summary>
    public class FrameActivatedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FrameActivatedEventArgs"/> class.
        /// </summary>
        /// <param name="frame">The <see cref="IViewFrame"/> that was activated.</param>
        public FrameActivatedEventArgs(IViewFrame frame)
        {
            // Stores the activated frame as given; null is not rejected.
            Frame = frame;
        }

        /// <summary>
        /// Gets the Frame that was activated.
        /// </summary>
        public IViewFrame Frame { get; private set; }
    }
}
