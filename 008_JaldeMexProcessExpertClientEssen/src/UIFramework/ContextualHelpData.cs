using System.Windows;
using System.Diagnostics.CodeAnalysis;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Defines ContextualHelpData
    /// </summary>
    public class ContextualHelpData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ContextualHelpData"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="coordinates">The coordinates.</param>
        /// <param name="originalSource">The original source.</param>
        /// <param name="source">The source.</param>
        public ContextualHelpData(IContextualHelpItem item, MouseCoordinates coordinates, object originalSource, object source)
        {
            // Holds one help request: the help item, the mouse position and both event sources,
            // all fixed once built.
            this.HelpItem = item;
            this.Coordinates = coordinates;
            this.OriginalSource = originalSource;
            this.Source = source;
        }

        /// <summary>
        /// Gets the help item.
        /// </summary>
        /// <value>The help item.</value>
        public IContextualHelpItem HelpItem { get; private set; }

        /// <summary>
        /// Gets the coordinates.
        /// </summary>
        /// <value>The coordinates.</value>
        public MouseCoordinates Coordinates { get; private set; }

        /// <summary>
        /// Gets the original source.
        /// </summary>
        /// <value>The original source.</value>
        public object OriginalSource { get; private set; }

        /// <summary>
        /// Gets the source.
        /// </summary>
        /// <value>The source.</value>
        public object Source { get; private set; }
    }
}
