using System.Windows;
using System.Diagnostics.CodeAnalysis;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Defines MouseCoordinates
    /// </summary>
    public class MouseCoordinates
    {
        /// <summary>
        /// Gets or sets the relative point to source.
        /// </summary>
        /// <value>The relative point to source.</value>
        public Point RelativePointToSource { get; set; }

        /// <summary>
        /// Gets or sets the relative point to original source.
        /// </summary>
        /// <value>The relative point to original source.</value>
        public Point RelativePointToOriginalSource { get; set; }
    }
}
